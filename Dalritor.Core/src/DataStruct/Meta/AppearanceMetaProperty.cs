/*
 * Reads and writes an object's icon id meta value and turns it into a displayable image.
 * GetImageFromMetadata returns null when no id is stored or when the icon table has no icon for
 * that id; otherwise it returns the icon's Bitmap.
 */
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Extensions;
using System.Windows.Media;

namespace Dalritor.Core.DataStruct.Meta
{
	public class AppearanceMetaProperty : UIMetaProperty
	{
		public static ImageSource GetImageFromMetadata(
			IObjectMetaPropertyProvider obj,
			IEntityIconTable entityIconTable)
		{
			int? nullable = MetaProperty.GetValue<int?>(obj, EntityType.IconMetaProperty);
			return nullable.HasValue ? entityIconTable.GetIconById(nullable)?.Bitmap : (ImageSource) null;
		}

		public static void SetImage(IObjectMetaPropertyProvider obj, int image)
		{
			MetaProperty.SetValue<int?>(obj, EntityType.IconMetaProperty, new int?(image), false);
		}
	}
}
