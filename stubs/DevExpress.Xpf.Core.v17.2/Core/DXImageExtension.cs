// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Core.DXImageExtension. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DevExpress.Xpf.Core
{
    /// <summary>
    /// Gives an image of the DevExpress image library by its file name. The library is not here, so the
    /// image is a blank (transparent) square: 32 pixels where the name says 32x32, else 16.
    /// </summary>
    [MarkupExtensionReturnType(typeof(ImageSource))]
    public class DXImageExtension : MarkupExtension
    {
        public DXImageExtension()
        {
        }

        public DXImageExtension(string image)
        {
            Image = image;
        }

        public string Image { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var size = Image != null && Image.Contains("32x32") ? 32 : 16;
            var stride = size * 4;
            var image = BitmapSource.Create(size, size, 96, 96, PixelFormats.Bgra32, null, new byte[stride * size], stride);
            image.Freeze();
            return image;
        }
    }
}
