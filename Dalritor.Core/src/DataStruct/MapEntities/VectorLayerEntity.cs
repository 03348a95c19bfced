/*
 * A vector map layer that stores a source file path. Its LayerPriority of 1 places it numerically
 * between tiles (0) and raster (2).
 */
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct.MapEntities
{
    public class VectorLayerEntity : MapLayerEntity
    {
        public const string Type = "VectorLayer";

        /// <summary>
        /// VectorLayer должен быть под ObjectLayer и RasterLayer
        /// </summary>
        public override int LayerPriority { get { return 1; } }

        public new class PropertyName : MapLayerEntity.PropertyName
        {
            public const string SourceFilePath = "SourceFilePath";
        }

        public VectorLayerEntity(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager) { }

        public static IModelPropertyInfo SourceFilePathPropertyInfo
        {
            get;
            internal set;
        }

        /// <summary>
        /// Only the path text is stored; this class neither opens nor checks the file.
        /// </summary>
        public string SourceFilePath
        {
            get { return (string)this[SourceFilePathPropertyInfo]; }
            set { this[SourceFilePathPropertyInfo] = value; }
        }
    }
}
