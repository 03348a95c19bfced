/*
 * Registers the user, security role and desktop repositories as singletons, one shared instance
 * each per container.
 */
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Services;
using StructureMap;

namespace Dalritor.Core
{
	public class RepositoryRegistry : Registry
	{
		public RepositoryRegistry()
		{
			For<ISysUserRepository>().Use<SysUserRepository>().Singleton();
			For<ISecurityRoleRepository>().Use<SecurityRoleRepository>().Singleton();
			For<IDesktopRepository>().Use<DesktopRepository>().Singleton();
		}
	}
}
