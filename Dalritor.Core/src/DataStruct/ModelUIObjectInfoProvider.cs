/*
 * Turns entity types, entities and runtime properties into UI display info such as icon, captions,
 * description and category. GetInfo picks a builder by the object's runtime type and returns null
 * for any other object. Type icons come from the icon table passed to the constructor, keyed by
 * the icon id stored on the type's meta property.
 */
using System.Windows.Media;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Common.UI;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Common.Resource.Properties;

namespace Dalritor.Core.DataStruct
{
	public class ModelUIObjectInfoProvider : UIObjectInfoProvider
	{
		#region fields
		private readonly IEntityIconTable _entityIconTable;
		#endregion fields

		#region constructors
		public ModelUIObjectInfoProvider(IEntityIconTable entityIconTable)
		{
			_entityIconTable = entityIconTable;
		}
		#endregion constructors

		#region methods
		public IUIObjectInfo GetInfo4EntityType(EntityType entityType)
		{
			ImageSource icon = GetEntityTypeIcon(entityType);
			var name = entityType.GetCaption();
			var description = entityType.GetDescription();
			var category = entityType.GetCategory();
			return new UIObjectInfo(icon, name, name, description, category);
		}

	    public IUIObjectInfo GetInfo4Entity(IEntity entity)
	    {
	        // The cast lets null through as no icon; a non-null value of another type throws
	        // InvalidCastException.
	        ImageSource icon = ((IEntityIcon)entity["EntityIcon"])?.Bitmap;
	        // Only new entities fall back to their type's icon; a saved entity without its own
	        // icon gets the default tree image.
	        if (icon == null && entity.IsNew)
            {
                icon =  GetEntityTypeIcon(entity.EntityType);
	        }
	        return new UIObjectInfo(icon ?? ImageResourceHelper.GetImage("Image/new_dalritor/TreeItemImage_16.png"), entity.GetPresentationString());
	    }

        /// <summary>
        /// Информация для получения изображения используя RawImageHandler, получить информацию о изображении через интерфейс IRawImageUIObjectInfo
        /// </summary>
        public static IRawImageUIObjectInfo GetRawImageInfo(IEntity entity)
        {
            // A null entity gives null for both the icon id and the text instead of an exception.
            return new UIObjectInfo(((IEntityIcon)entity?["EntityIcon"])?.Id, entity?.GetPresentationString());
        }

        public virtual IUIObjectInfo GetInfo4EntityProperty(IRuntimePropertyInfo property)
        {
            // E.g. type caption "Order" and property caption "Items" give "Order (Items)"; an
            // array property adds a comma and the localized array word inside the parentheses.
            var name = string.Format("{0} ({1}{2})", property.ReflectedType.GetCaption(), property.GetCaption(),
                property.IsArrayTypeProperty() ? ", " + Resources.Array : "");
            return new UIObjectInfo(ImageResourceHelper.GetImage("Image/new_dalritor/catalog_16.png"), property.GetCaption(), name, string.Empty, string.Empty);
        }

		public override IUIObjectInfo GetInfo(object obj)
		{
			// The order of checks matters: an object that is both an EntityType and an IEntity is
			// handled as an EntityType.
			if (obj is EntityType)
				return GetInfo4EntityType(obj as EntityType);
			if (obj is IEntity)
				return GetInfo4Entity(obj as IEntity);
			if (obj is IRuntimePropertyInfo)
				return GetInfo4EntityProperty(obj as IRuntimePropertyInfo);
			return null;
		}

        private ImageSource GetEntityTypeIcon(EntityType entityType)
        {
            var entityIconId = EntityType.IconMetaProperty.GetValue(entityType);
            // A type without an icon id never queries the table and yields a null image.
            var entityIcon = entityIconId.HasValue ? _entityIconTable.GetIconById(entityIconId.Value) : null;
            return entityIcon?.Bitmap;
        }
		#endregion methods
	}
}
