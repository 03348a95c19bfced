/*
 * Two-way converter between raw image bytes and a frozen BitmapImage; going back, the image is
 * always encoded as PNG, whatever format the bytes first had.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Dalritor.Wpf.Controls.Converters
{
    /// <summary>
    /// Shows image bytes as an image and writes an edited image back as PNG bytes. Null and empty
    /// data show no image.
    /// </summary>
    [ValueConversion(typeof(byte[]), typeof(ImageSource))]
    public class ByteArrayToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var bytes = value as byte[];
            if (bytes == null || bytes.Length == 0)
                return null;

            var image = new BitmapImage();
            using (var stream = new MemoryStream(bytes))
            {
                image.BeginInit();
                // OnLoad makes the image read the whole stream during EndInit, so the stream may
                // be disposed when the using block ends.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
            }
            // Freezing makes the image read-only, which lets WPF use it on threads other than the
            // one that created it.
            image.Freeze();
            return image;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a BitmapSource can be encoded; any other value converts back to null.
            var source = value as BitmapSource;
            if (source == null)
                return null;

            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(source));
            using (var stream = new MemoryStream())
            {
                encoder.Save(stream);
                return stream.ToArray();
            }
        }
    }
}
