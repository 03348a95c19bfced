/*
 * A tiled map layer described by a URI template string. Its LayerPriority of 0 is the lowest value
 * among the layer classes here.
 */
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.Core.DataStruct.MapEntities
{
    public class TilesLayerEntity : MapLayerEntity
    {
        public const string Type = "TilesLayer";

        /// <summary>
        /// TileLayer выводится по нижним слоям карты
        /// </summary>
        public override int LayerPriority { get { return 0; } }

        public new class PropertyName : MapLayerEntity.PropertyName
        {
            public const string TilesUriTemplate = "TilesUriTemplate";
        }

        public TilesLayerEntity(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager) { }

        public static IModelPropertyInfo TilesUriTemplatePropertyInfo
        {
            get;
            internal set;
        }

        /// <summary>
        /// Kept as plain text; nothing in this class expands or checks the template.
        /// </summary>
        public string TilesUriTemplate
        {
            get { return (string)this[TilesUriTemplatePropertyInfo]; }
            set { this[TilesUriTemplatePropertyInfo] = value; }
        }
    }
}
