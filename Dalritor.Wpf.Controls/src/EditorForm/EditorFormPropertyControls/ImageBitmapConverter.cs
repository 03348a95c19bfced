/*
 * Converts between image representations for WPF bindings. Convert turns a System.Drawing Bitmap,
 * Image or Icon, or raw bytes, into a WPF image source. ConvertBack turns a BitmapImage into a
 * System.Drawing bitmap, or bytes into an image. A value already of the target type passes through
 * unchanged, and null or an unrecognised type gives null.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Core.Native;
using Dalritor.Core.Common;
using Dalritor.Core.Extensions;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
	[Obsolete]
	public class ImageBitmapConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
				return null;

			if (value.GetType() == targetType)
				return value;

			if (value is Bitmap)
				return (value as Bitmap).ToImageSource();

			if (value is Image)
				return (value as Image).ToImageSource();

			if (value is Icon)
				return (value as Icon).ToImageSource();

			if (value is byte[])
			{
				var ms = new MemoryStream();

				var bytes = value as byte[];
				ms.Write(bytes, 0, bytes.Length);
				return ImageSourceHelper.GetImageSource(ms);
			}

			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
				return null;

			var bitmap = value as BitmapImage;
			if (bitmap != null) 
				return bitmap.BitmapSourceToBitmap();

			var bytes = value as byte[];
			if (bytes != null) 
				return ImageHelper.GetImage(bytes);
			
			return null;
		}
	}
}
