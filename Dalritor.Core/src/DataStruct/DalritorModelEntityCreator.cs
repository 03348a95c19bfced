/*
 * Builds plain DalritorModelEntity objects and ArrayType collections for the entity manager. It
 * claims an entity type only when the type's name equals EntityTypeName. AcceptableRank turns that
 * match into 0 and a mismatch into -1.
 */
using System;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Services;

namespace Dalritor.Core.DataStruct
{
  public class DalritorModelEntityCreator : IModelEntityCreator
  {
    #region ==== IModelEntityCreator ====

    public string EntityTypeName { get; protected set; }

    public virtual IEntity CreateEntity(EntityType entityType, IEntityManager entityManager)
    {
      return new DalritorModelEntity(entityType, entityManager);
    }

    public virtual IArrayType<IEntity> CreateArray(IRuntimePropertyInfo ownerProperty, IEntity owner)
    {
      return new ArrayType(ownerProperty, owner);
    }

    public virtual bool IsAcceptable(EntityType entityType)
    {
      // The comparison is ordinal and case-sensitive. While EntityTypeName is still null, no type
      // is accepted.
      return entityType.Name.Equals(this.EntityTypeName);
    }
    public virtual int AcceptableRank(EntityType entityType)
    {
      if (!IsAcceptable(entityType))
      {
        return -1;
      }
      return 0;
    }
    public virtual Type GetCorrespondingNetType()
    {
      return typeof(DalritorModelEntity);
    }
    #endregion
  }
}
