// Stand-in type shells of PresentationCore (WPF) for test runs under Mono, which has no WPF: empty types
// that the program's signatures name, so Mono can load the program's classes. Nothing of WPF runs.
// Generated from the TypeRefs of the program's assemblies; kinds as in the .NET Framework reference assemblies.
namespace System.Windows.Input
{
    public class ApplicationCommands { }
    public class CanExecuteRoutedEventArgs { }
    /// <summary>
    /// Unlike WPF's CanExecuteRoutedEventHandler, which takes a sender object and
    /// CanExecuteRoutedEventArgs, this delegate takes no arguments, as do the other handler
    /// delegates here.
    /// </summary>
    public delegate void CanExecuteRoutedEventHandler();
    public class CommandBinding { }
    public class CommandManager { }
    public class Cursor { }
    public class Cursors { }
    public class ExecutedRoutedEventArgs { }
    public delegate void ExecutedRoutedEventHandler();
    public class FocusManager { }
    public class InputBinding { }
    public class InputBindingCollection { }
    public class InputDevice { }
    public class InputEventArgs { }
    public class InputManager { }
    public class KeyBinding { }
    /// <summary>
    /// In WPF, Keyboard is a static class; here it is an empty instance class.
    /// </summary>
    public class Keyboard { }
    public class KeyboardDevice { }
    public class KeyboardEventArgs { }
    public class KeyboardFocusChangedEventArgs { }
    public delegate void KeyboardFocusChangedEventHandler();
    public class KeyEventArgs { }
    public delegate void KeyEventHandler();
    public class KeyGesture { }
    public class KeyGestureConverter { }
    public class Mouse { }
    /// <summary>
    /// MouseAction has no members here, unlike WPF's LeftClick and the others; the other enums in
    /// this stub are empty too.
    /// </summary>
    public enum MouseAction { }
    public class MouseBinding { }
    public enum MouseButton { }
    public class MouseButtonEventArgs { }
    public delegate void MouseButtonEventHandler();
    public class MouseEventArgs { }
    public delegate void MouseEventHandler();
    public class MouseGesture { }
    public class RoutedUICommand { }
    public class TextComposition { }
    public class TextCompositionEventArgs { }
    public delegate void TextCompositionEventHandler();
}
namespace System.Windows.Interop
{
    public class Imaging { }
}
namespace System.Windows.Markup
{
    public class XmlLanguage { }
}
namespace System.Windows.Media.Animation
{
    public class Timeline { }
}
namespace System.Windows.Media.Imaging
{
    public enum BitmapCacheOption { }
    public class BitmapEncoder { }
    public class BitmapFrame { }
    public class BitmapImage { }
    public class BitmapPalette { }
    public class BitmapSizeOptions { }
    public class BitmapSource { }
    public class BmpBitmapEncoder { }
    public class GifBitmapEncoder { }
    public class JpegBitmapEncoder { }
    public class PngBitmapEncoder { }
    public class RenderTargetBitmap { }
}
namespace System.Windows.Media.Media3D
{
    public class Visual3D { }
}
namespace System.Windows.Media
{
    public enum BitmapScalingMode { }
    public class Brush { }
    public class Brushes { }
    public enum BrushMappingMode { }
    public struct Color { }
    public class ColorConverter { }
    public class Colors { }
    public class CompositionTarget { }
    public class DrawingContext { }
    public class FontFamily { }
    public class FormattedText { }
    public class GeneralTransform { }
    public class Geometry { }
    public class GeometryCollection { }
    public class GeometryGroup { }
    public class GradientBrush { }
    public enum GradientSpreadMethod { }
    public class GradientStop { }
    public class GradientStopCollection { }
    public class ImageBrush { }
    public class ImageSource { }
    public class ImageSourceConverter { }
    public class LinearGradientBrush { }
    public class Pen { }
    public struct PixelFormat { }
    public class PixelFormats { }
    public class RectangleGeometry { }
    public class RenderOptions { }
    public class ScaleTransform { }
    public class SolidColorBrush { }
    public class StreamGeometry { }
    public class StreamGeometryContext { }
    public enum Stretch { }
    public class TileBrush { }
    public class Transform { }
    public class Typeface { }
    public class Visual { }
    public class VisualTreeHelper { }
}
namespace System.Windows
{
    public class Clipboard { }
    public class ContentElement { }
    public class ContentOperations { }
    public class DataFormats { }
    public class DataObject { }
    public class EventManager { }
    public enum FlowDirection { }
    public struct FontStretch { }
    public struct FontStyle { }
    public class FontStyles { }
    public struct FontWeight { }
    public class FontWeights { }
    public class FreezableCollection<T> { }
    public interface IDataObject { }
    public interface IInputElement { }
    public class PresentationSource { }
    public class RoutedEvent { }
    public class RoutedEventArgs { }
    public delegate void RoutedEventHandler();
    public enum RoutingStrategy { }
    public enum SizeToContent { }
    public class TextDecoration { }
    public class TextDecorationCollection { }
    public enum TextDecorationLocation { }
    public enum TextTrimming { }
    public enum TextWrapping { }
    /// <summary>
    /// In WPF, UIElement derives from Visual; here it has no base class.
    /// </summary>
    public class UIElement { }
    public class UIPropertyMetadata { }
    public enum Visibility { }
}
