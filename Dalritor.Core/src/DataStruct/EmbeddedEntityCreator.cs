/*
 * Creates embedded model entities and embedded arrays for entity types whose name equals
 * EntityTypeName, and reports a match rank for a given type. The same name check drives both
 * IsAcceptable and AcceptableRank.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Services;

namespace Dalritor.Core.DataStruct
{
    public class EmbeddedEntityCreator : IModelEntityCreator
    {
        public string EntityTypeName { get; protected set; }

        public IEntity CreateEntity(EntityType entityType, IEntityManager entityManager)
        {
            return new EmbeddedModelEntity(entityType, entityManager);
        }

        public IArrayType<IEntity> CreateArray(IRuntimePropertyInfo ownerProperty, IEntity owner)
        {
            return new EmbeddedArrayType(ownerProperty, owner);
        }

        public bool IsAcceptable(EntityType entityType)
        {
            return entityType.Name.Equals(EntityTypeName);
        }

        /// <summary>
        /// The rank is -1 when the type's name differs from EntityTypeName and 0 when it matches;
        /// no higher rank is ever returned.
        /// </summary>
        public int AcceptableRank(EntityType entityType)
        {
            if (!IsAcceptable(entityType))
            {
                return -1;
            }
            return 0;
        }

        public System.Type GetCorrespondingNetType()
        {
            return typeof(EmbeddedModelEntity);
        }
    }
}
