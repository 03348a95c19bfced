/*
 * Business-logic entity base that adds no members beyond a constructor, only tagging the class
 * with EntitySecurityObjectProvider so its security objects come from that provider.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.Security;
using Dalritor.Core.DataStruct.Security;
using EntityPropertyInfo = Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo;

namespace Dalritor.Core.DataStruct
{
	/// <summary>
	/// Базовый класс для всех сущностей с бизнес-логикой.
	/// </summary>
	[SecurityObjectProvider(typeof(EntitySecurityObjectProvider))]
	public class DalritorModelEntity : BaseDalritorModelEntity
	{
		/// <summary>
		/// Only subclasses or code in this assembly can construct it; both arguments pass unchanged
		/// to the base constructor.
		/// </summary>
		protected internal DalritorModelEntity(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
		{
            
        }
    }
}
