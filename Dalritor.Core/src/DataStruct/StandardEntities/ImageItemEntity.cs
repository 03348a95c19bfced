/*
 * Stores one image as an entity guarded by the entity security provider. It exposes the image both
 * as an Image and as the Guid held in raw storage.
 */
using System.Drawing;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Security;
using Dalritor.Core.Security;

namespace Dalritor.Core.DataStruct.StandardEntities
{
    /// <summary>
    /// Security checks for this entity go through EntitySecurityObjectProvider.
    /// </summary>
    [SecurityObjectProvider(typeof(EntitySecurityObjectProvider))]
    public class ImageItemEntity : BaseEntity
    {
        /// <summary>
        /// Entity type name for image items.
        /// </summary>
        public const string Type = "ImageItem";
        
        public System.Guid ImageUid
        {
            // Reads the raw stored value of the Value property, found by name rather than through
            // ValuePropertyInfo, and unboxes it as a Guid. The cast throws if the raw value is
            // null or not a Guid.
            get { return (System.Guid)GetRawValue(EntityType.GetProperty(ImageItemEntity.PropertyName.Value)); }
        }

        #region Constructors

        public ImageItemEntity(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        #endregion

        #region Property Model Info

        /// <summary>
        /// Descriptor keying the image value. It must be assigned before Value is used.
        /// </summary>
        public static IModelPropertyInfo ValuePropertyInfo { get; internal set; }

        #endregion

        #region Properties 

        /// <summary>
        /// Изображение
        /// </summary>
        public Image Value
        {
             
            // The indexer yields an Image here, while the raw value read by ImageUid is a Guid.
            get { return (Image)this[ValuePropertyInfo]; }
            set { this[ValuePropertyInfo] = value; }
        }

        #endregion

        #region Nested Types

        public new class PropertyName
        {
            public const string Value = "Value";
        }

        #endregion
    }
}
