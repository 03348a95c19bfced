/*
 * Model entity class for the type named ObjectWithMap; apart from its constructor it adds no
 * properties.
 */
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.LogicalExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.MapEntities
{
    public class ObjectWithMapEntity : BaseEntity
    {
        public const string Type = "ObjectWithMap";

        public ObjectWithMapEntity(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager) { }

        /// <summary>
        /// Declares no names and, unlike the other PropertyName classes here, derives from no base
        /// name class.
        /// </summary>
        public class PropertyName
        {

        }
    }
}
