/*
 * Tracks which focus-aware control is active in the main window. Controls opt in by binding the
 * DalritorFocus attached property. When it turns true on the element holding keyboard focus, or
 * false on the currently recorded control, the callback finds the nearest bound ancestor of the
 * focused element and records it in DalritorActiveControl on the main window. It then climbs to
 * the outermost bound ancestor and passes that to the main window view model, using the
 * GetAncestor helper from VisualExtention for each climb.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Dalritor.Wpf.Controls.Extensions
{
    /// <summary>
    /// 焦点提升
    /// 默认不提升
    /// </summary>
    public static class DalritorAttachedProperty
    {
        /// <summary>
        /// 是否控件获取了焦点
        /// </summary>
        public static readonly DependencyProperty DalritorFocusProperty =
            DependencyProperty.RegisterAttached("DalritorFocus", typeof(bool), typeof(DalritorAttachedProperty),
                new FrameworkPropertyMetadata(false, DalritorFocusChangedCallback));

        /// <summary>
        /// 当前获得控件焦点的控件
        /// </summary>
        public static readonly DependencyProperty DalritorActiveControlProperty =
            DependencyProperty.RegisterAttached("DalritorActiveControl", typeof(DependencyObject), typeof(DalritorAttachedProperty),
                new FrameworkPropertyMetadata(null, DalritorActiveControlChangedCallback));

        /// <summary>
        /// Both branches share one search, from Keyboard.FocusedElement up to the first element
        /// with a binding on DalritorFocus. The window property gets that nearest match, while the
        /// view model gets the topmost one. Example: with bound panel A containing bound grid B and
        /// focus inside B, the window records B and the view model receives A.
        /// </summary>
        private static void DalritorFocusChangedCallback(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var window = Application.Current.MainWindow;
            // Losing focus matters only on the control currently recorded on the main window; a
            // false value on any other element is ignored.
            if (dependencyObject == window?.GetValue(DalritorActiveControlProperty) &&
                dependencyPropertyChangedEventArgs.NewValue is bool &&
                !(bool)dependencyPropertyChangedEventArgs.NewValue)
            {
                // Only controls whose DalritorFocus is data-bound count as candidates; a plain local
                // value is ignored by this search.
                var targetControl = (Keyboard.FocusedElement as DependencyObject)?.GetAncestor(visual =>
                    BindingOperations.GetBindingBase(visual, DalritorFocusProperty) != null);

                // When focus has moved outside every bound control, the recorded control is left
                // as it was.
                if (targetControl == null)
                {
                    return;
                }

                window?.SetValue(DalritorActiveControlProperty, targetControl);

                var mainWindowViewModel = window?.DataContext as MainWindowViewModel;

                DependencyObject parentControl = targetControl;
                // Each pass looks above the current match for another bound ancestor; the loop
                // ends when none is left, leaving the outermost one.
                while (true)
                {
                    parentControl =
                        VisualTreeHelper.GetParent(targetControl)
                            .GetAncestor(visual =>
                                BindingOperations.GetBindingBase(visual, DalritorFocusProperty) != null);
                    
                    if (parentControl == null)
                        break;

                    targetControl = parentControl;
                }

                mainWindowViewModel?.SetDalritorActiveControl(targetControl);
            }
            else if (dependencyPropertyChangedEventArgs.NewValue is bool &&
                (bool)dependencyPropertyChangedEventArgs.NewValue)
            {
                var focusedElement = (Keyboard.FocusedElement as DependencyObject)?.GetAncestor(visual =>
                    BindingOperations.GetBindingBase(visual, DalritorFocusProperty) != null);

                if (focusedElement == null)
                {
                    return;
                }

                // Gaining focus counts only for the element that is itself the nearest bound
                // ancestor of the focused element. An outer control turning true while focus sits
                // in an inner bound control is ignored.
                if (focusedElement != dependencyObject)
                {
                    return;
                }

                window?.SetValue(DalritorActiveControlProperty, focusedElement);

                var mainWindow = window?.DataContext as MainWindowViewModel;

                DependencyObject parentControl = focusedElement;
                while (true)
                {
                    parentControl =
                        VisualTreeHelper.GetParent(focusedElement)
                            .GetAncestor(visual =>
                                BindingOperations.GetBindingBase(visual, DalritorFocusProperty) != null);

                    if (parentControl == null)
                        break;

                    focusedElement = parentControl;
                }

                mainWindow?.SetDalritorActiveControl(focusedElement);
            }
        }

        public static bool GetDalritorFocus(DependencyObject obj)
        {
            return (bool)obj.GetValue(DalritorFocusProperty);
        }

        public static void SetDalritorFocus(DependencyObject obj, bool value)
        {
            obj.SetValue(DalritorFocusProperty, value);
        }

        private static void DalritorActiveControlChangedCallback(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
        }

        public static DependencyObject GetDalritorActiveControl(this DependencyObject obj)
        {
            return (DependencyObject)obj?.GetValue(DalritorActiveControlProperty);
        }

        public static void SetDalritorActiveControl(this DependencyObject obj, DependencyObject value)
        {
            obj.SetValue(DalritorActiveControlProperty, value);
        }
    }
}
