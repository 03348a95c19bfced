// Stand-in type shells of PresentationFramework (WPF) for test runs under Mono, which has no WPF: empty types
// that the program's signatures name, so Mono can load the program's classes. Nothing of WPF runs.
// Generated from the TypeRefs of the program's assemblies; kinds as in the .NET Framework reference assemblies.
namespace Microsoft.Win32
{
    public class CommonDialog { }
    public class FileDialog { }
    /// <summary>
    /// In WPF, OpenFileDialog derives from FileDialog, which derives from CommonDialog; here the
    /// three are unrelated empty classes.
    /// </summary>
    public class OpenFileDialog { }
    public class SaveFileDialog { }
}
namespace System.Windows.Controls.Primitives
{
    public class ButtonBase { }
    public enum PlacementMode { }
    public class Popup { }
    public class RangeBase { }
    public class Selector { }
    public class TextBoxBase { }
    public class ToggleButton { }
}
namespace System.Windows.Controls
{
    public class BooleanToVisibilityConverter { }
    public class Border { }
    /// <summary>
    /// In WPF, Button derives from ButtonBase and Control; here it has no base class, so nothing
    /// converts between these shells.
    /// </summary>
    public class Button { }
    public class CheckBox { }
    public class ColumnDefinition { }
    public class ColumnDefinitionCollection { }
    public class ComboBox { }
    public class ContentControl { }
    public class ContentPresenter { }
    public class ContextMenu { }
    public class ContextMenuEventArgs { }
    /// <summary>
    /// WPF's ContextMenuEventHandler takes a sender object and ContextMenuEventArgs; this delegate
    /// takes no arguments.
    /// </summary>
    public delegate void ContextMenuEventHandler();
    public class Control { }
    public class ControlTemplate { }
    public class DataGrid { }
    public class DataGridBoundColumn { }
    public class DataGridCell { }
    public class DataGridCheckBoxColumn { }
    public class DataGridColumn { }
    public enum DataGridSelectionMode { }
    public class DataGridTemplateColumn { }
    public class DataGridTextColumn { }
    public class DataTemplateSelector { }
    public class DatePicker { }
    public class Decorator { }
    public enum Dock { }
    public class DockPanel { }
    public class Expander { }
    public class Grid { }
    public class HeaderedContentControl { }
    public class HeaderedItemsControl { }
    public class Image { }
    public class ItemCollection { }
    public class ItemContainerGenerator { }
    public class ItemsControl { }
    public class Label { }
    public class ListBox { }
    public class MenuItem { }
    public enum Orientation { }
    public class Panel { }
    public class PrintDialog { }
    public class ProgressBar { }
    public class RadioButton { }
    public class RowDefinition { }
    public enum ScrollBarVisibility { }
    public class ScrollChangedEventArgs { }
    public delegate void ScrollChangedEventHandler();
    public class ScrollContentPresenter { }
    public class ScrollViewer { }
    public class SelectionChangedEventArgs { }
    public delegate void SelectionChangedEventHandler();
    public enum SelectionMode { }
    public class Separator { }
    public class StackPanel { }
    public class TabControl { }
    public class TabItem { }
    public class TextBlock { }
    public class TextBox { }
    public class ToolBar { }
    public class ToolTip { }
    public class ToolTipService { }
    public class TreeView { }
    public class UIElementCollection { }
    public class UserControl { }
    public class WebBrowser { }
}
namespace System.Windows.Data
{
    public class Binding { }
    public class BindingBase { }
    public class BindingExpression { }
    public class BindingExpressionBase { }
    public enum BindingMode { }
    public class BindingOperations { }
    public class CollectionView { }
    public interface IMultiValueConverter { }
    public interface IValueConverter { }
    public class MultiBinding { }
    public class RelativeSource { }
    public enum RelativeSourceMode { }
    public enum UpdateSourceTrigger { }
    public class ValueConversionAttribute { }
}
namespace System.Windows.Documents
{
    public class FlowDocument { }
    public class Hyperlink { }
    public class Inline { }
    public class InlineCollection { }
    public class Run { }
    public class TextElementCollection<TextElementType> { }
    public class TextPointer { }
    public class TextRange { }
}
namespace System.Windows.Interop
{
    public class WindowInteropHelper { }
}
namespace System.Windows.Markup
{
    public interface IStyleConnector { void Connect(int p0, object p1); }
    public class XamlDesignerSerializationManager { }
    public class XamlReader { }
    public class XamlWriter { }
    public enum XamlWriterMode { }
}
namespace System.Windows.Media.Animation
{
    public class Storyboard { }
}
namespace System.Windows.Navigation
{
    public delegate void NavigatedEventHandler();
    public class NavigationEventArgs { }
}
namespace System.Windows
{
    public class Application { }
    public class DataTemplate { }
    public class DataTrigger { }
    public class FrameworkContentElement { }
    public class FrameworkElement { }
    public class FrameworkElementFactory { }
    public class FrameworkPropertyMetadata { }
    public enum FrameworkPropertyMetadataOptions { }
    public class FrameworkTemplate { }
    public struct GridLength { }
    public enum GridUnitType { }
    public class HierarchicalDataTemplate { }
    public enum HorizontalAlignment { }
    public class LogicalTreeHelper { }
    /// <summary>
    /// WPF's MessageBox offers static Show methods; this class has no members, so nothing can be
    /// shown.
    /// </summary>
    public class MessageBox { }
    public enum MessageBoxButton { }
    public enum MessageBoxImage { }
    /// <summary>
    /// MessageBoxResult is empty here, unlike WPF's None, OK, Cancel, Yes and No.
    /// </summary>
    public enum MessageBoxResult { }
    public class PropertyPath { }
    public enum ResizeMode { }
    public class ResourceDictionary { }
    public class ResourceKey { }
    public class Setter { }
    public class SetterBase { }
    public class SetterBaseCollection { }
    public enum ShutdownMode { }
    public class SizeChangedEventArgs { }
    public delegate void SizeChangedEventHandler();
    public class StartupEventArgs { }
    public class Style { }
    public class SystemParameters { }
    public struct Thickness { }
    public class TriggerBase { }
    public class TriggerCollection { }
    public enum VerticalAlignment { }
    public class Window { }
    public class WindowCollection { }
    public enum WindowStartupLocation { }
    public enum WindowState { }
    public enum WindowStyle { }
}
