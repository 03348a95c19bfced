/*
 * A raster map layer that holds an attached image file and a rectangle of coordinates. Its
 * LayerPriority of 2 sits numerically between vector layers (1) and object layers (3).
 */
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.Core.DataStruct.MapEntities
{
    public class RasterLayerEntity : MapLayerEntity
    {
        public const string Type = "RasterLayer";

        public override int LayerPriority { get { return 2; } }

        public new class PropertyName : MapLayerEntity.PropertyName
        {
            public const string ImageCoordinates = "ImageCoordinates";
            public const string ImageFile_1 = "ImageFile_1";
        }

        public RasterLayerEntity(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager) { }

        public static IModelPropertyInfo ImageCoordinatesPropertyInfo
        {
            get;
            internal set;
        }

        public static IModelPropertyInfo ImageFile_1PropertyInfo
        {
            get;
            internal set;
        }

        /// <summary>
        /// Its corner values come from MapRectangleEntity, whose derived corners need both stored
        /// points set.
        /// </summary>
        public MapRectangleEntity ImageCoordinates
        {
            get { return (MapRectangleEntity)this[ImageCoordinatesPropertyInfo]; }
            set { this[ImageCoordinatesPropertyInfo] = value; }
        }

        /// <summary>
        /// The cast throws InvalidCastException when the stored value does not implement
        /// IAttachedFile.
        /// </summary>
        public IAttachedFile ImageFile_1
        {
            get { return (IAttachedFile)this[ImageFile_1PropertyInfo]; }
            set { this[ImageFile_1PropertyInfo] = value; }
        }
    }
}
