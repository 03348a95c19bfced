/*
 * Intermediate layer class that adds a scale-visibility range and a CanBeDisabled flag. It does
 * not override LayerPriority, so it keeps the base value 999, while its raster, tiles and vector
 * subclasses override it.
 */
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.LogicalExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions;
using Dalritor.Core.DataStruct.StandardEntities;

namespace Dalritor.Core.DataStruct.MapEntities
{
    public class MapLayerEntity : BaseLayerEntity
    {
        public const string Type = "MapLayer";

        public MapLayerEntity(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager) { }

        public static IModelPropertyInfo ScalePropertyInfo
        {
            get;
            internal set;
        }

        public static IModelPropertyInfo CanBeDisabledPropertyInfo
        {
            get;
            internal set;
        }

        /// <summary>
        /// new hides BaseLayerEntity.PropertyName, and the inheritance keeps Opacity and
        /// Description reachable here.
        /// </summary>
        public new class PropertyName : BaseLayerEntity.PropertyName
        {
            public const string Scale = "Scale";
            public const string CanBeDisabled = "CanBeDisabled";
        }

        /// <summary>
        /// Holds a ScaleVisibilityEntity carrying FromScale and ToScale; the cast throws
        /// InvalidCastException if the stored value is some other type.
        /// </summary>
        public ScaleVisibilityEntity Scale
        {
            get { return (ScaleVisibilityEntity)this[ScalePropertyInfo]; }
            set { this[ScalePropertyInfo] = value; }
        }

        public bool? CanBeDisabled
        {
            get { return (bool?)this[CanBeDisabledPropertyInfo]; }
            set { this[CanBeDisabledPropertyInfo] = value; }
        }
    }
}
