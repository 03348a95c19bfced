/*
 * Holds the two entity-rights flags. Checking can be switched later through SetCheckEntityRights,
 * while caching stays fixed at the value given to the constructor.
 */
namespace Dalritor.Core.DataStruct.ModelEntityManager
{
	public class EntityManagerSecurityContext
	{
		public EntityManagerSecurityContext(bool checkEntityRights = true, bool cacheEntityRights = true)
		{
			CheckEntityRights = checkEntityRights;
			CacheEntityRights = cacheEntityRights;
		}

		public bool CheckEntityRights { get; private set; }

		public bool CacheEntityRights { get; private set; }

		public void SetCheckEntityRights(bool checkingEnable)
		{
			CheckEntityRights = checkingEnable;
		}
	}
}
