// Stand-in type shells of PresentationCore (WPF) for test runs under Mono, which has no WPF: empty types
// that the program's signatures name, so Mono can load the program's classes. Nothing of WPF runs.
// Generated from the TypeRefs of the program's assemblies; kinds as in the .NET Framework reference assemblies.
namespace System.Windows.Interop
{
    public class Imaging { }
}
namespace System.Windows.Media.Imaging
{
    public class BitmapEncoder { }
    public class BitmapFrame { }
    public class BitmapImage { }
    public class BitmapSizeOptions { }
    public class BitmapSource { }
    public class PngBitmapEncoder { }
}
namespace System.Windows.Media
{
    public enum BrushMappingMode { }
    public struct Color { }
    public class FontFamily { }
    public class GradientBrush { }
    public enum GradientSpreadMethod { }
    public class GradientStop { }
    public class GradientStopCollection { }
    public class ImageSource { }
    public class ImageSourceConverter { }
    public class LinearGradientBrush { }
    public struct PixelFormat { }
}
namespace System.Windows
{
    public class Clipboard { }
    public class DataFormats { }
    public class DataObject { }
    public struct FontStyle { }
    public class FontStyles { }
    public struct FontWeight { }
    public class FontWeights { }
    public interface IDataObject { }
    public enum TextDecorationLocation { }
    public class UIElement { }
}
