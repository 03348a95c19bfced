/*
 * Base for map layer entities: it holds an opacity and a description through the inherited
 * property indexer, and a LayerPriority that subclasses override to set the drawing order. Each
 * typed property reads and writes through a static IModelPropertyInfo, which every instance shares
 * and which can be set only from inside this assembly.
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
    public class BaseLayerEntity : BaseEntity
    {
        public const string Type = "BaseLayer";

        /// <summary>
        /// Определяет порядок слоёв карты по z-координате. Должна быть только у базового класса
        /// </summary>
        public virtual int LayerPriority { get { return 999; } }

        public BaseLayerEntity(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager) { }

        /// <summary>
        /// Static, so one descriptor serves every layer instance; no code in this class assigns it.
        /// </summary>
        public static IModelPropertyInfo OpacityPropertyInfo
        {
            get;
            internal set;
        }

        public static IModelPropertyInfo DescriptionPropertyInfo
        {
            get;
            internal set;
        }

        /// <summary>
        /// Subclasses derive their own PropertyName from this class, so Opacity and Description
        /// stay reachable through them.
        /// </summary>
        public class PropertyName
        {
            public const string Opacity = "Opacity";
            public const string Description = "Description";
        }

        /// <summary>
        /// The cast succeeds only when the stored value is null or a boxed decimal; any other boxed
        /// type throws InvalidCastException.
        /// </summary>
        public decimal? Opacity
        {
            get { return (decimal?)this[OpacityPropertyInfo]; }
            set { this[OpacityPropertyInfo] = value; }
        }

        public string Description
        {
            get { return (string)this[DescriptionPropertyInfo]; }
            set { this[DescriptionPropertyInfo] = value; }
        }
    }
}
