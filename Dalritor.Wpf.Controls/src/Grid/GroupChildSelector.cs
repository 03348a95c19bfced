/*
 * Adds an attached Mode property that makes a left click on a TableView group row select that
 * group's child rows. Any mode other than None hooks the view's PreviewMouseLeftButtonUp. The
 * handler hit-tests the click and, for a group row, selects the children inside Begin/EndSelection
 * pairs. In Hierarchical mode, expanded nested group rows are walked recursively.
 */
using DevExpress.Xpf.Grid;

using System.Windows;
using System.Windows.Input;

namespace Dalritor.Wpf.Controls.Grid
{
    /// <summary>
    /// GroupChildSelector
    /// </summary>
    public class GroupChildSelector : DependencyObject
    {
        #region Mode

        /// <summary>
        /// Зависимое свойство для хранения режима выделения дочерних элементов
        /// </summary>
        public static readonly DependencyProperty ModeProperty =
            DependencyProperty.RegisterAttached("Mode", typeof(ChildSelectionMode), typeof(GroupChildSelector), new PropertyMetadata(ChildSelectionMode.None, OnModeChanged));


        /// <summary>
        /// Получить режим выделения дочерних элементов
        /// </summary>
        public static ChildSelectionMode GetMode(DependencyObject obj)
        {
            return (ChildSelectionMode)obj.GetValue(ModeProperty);
        }

        /// <summary>
        /// Установить режим выделения дочерних элементов
        /// </summary>
        public static void SetMode(DependencyObject obj, ChildSelectionMode value)
        {
            obj.SetValue(ModeProperty, value);
        }

        /// <summary>
        /// Only a TableView is wired. Setting None detaches the handler and any other mode attaches
        /// it. A change between non-None modes leaves it attached once.
        /// </summary>
        private static void OnModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = d as TableView;
            if (view == null)
                return;
            if ((ChildSelectionMode)e.NewValue == ChildSelectionMode.None)
            {
                view.PreviewMouseLeftButtonUp -= OnPreviewMouseLeftButtonUp;
                return;
            }
            view.PreviewMouseLeftButtonUp -= OnPreviewMouseLeftButtonUp;
            view.PreviewMouseLeftButtonUp += OnPreviewMouseLeftButtonUp;
        }

        private static void OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The event's Source must be the TableView itself, and clicks outside a group row fall
            // through untouched.
            var view = e.Source as TableView;
            if (view == null)
                return;
            var hitInfo = view.CalcHitInfo(e.OriginalSource as DependencyObject);
            if (!hitInfo.InRow || !view.Grid.IsGroupRowHandle(hitInfo.RowHandle))
                return;
            // Children are added with SelectItem, and the existing selection is not cleared here.
            // The clicked group row itself is not selected by this code.
            view.DataControl.BeginSelection();
            SelectChild(view, hitInfo.RowHandle);
            view.DataControl.EndSelection();
        }

        private static void SelectChild(TableView view, int groupRowHandle)
        {
            // Only direct children are counted; deeper levels are reached through the recursion
            // below.
            int count = view.Grid.GetChildRowCount(groupRowHandle);
            view.DataControl.BeginSelection();
            for (int i = 0; i < count; i++)
            {
                int childRowHandle = view.Grid.GetChildRowHandle(groupRowHandle, i);
                // The mode is read from the view for each child. For example, with groups Country
                // > City, clicking a Country row in Hierarchical mode selects each expanded City
                // row's data rows and then the City row itself. In any other non-None mode, only
                // the City group rows are selected, and a collapsed City row is also just
                // selected, not descended into.
                if (GetMode(view) == ChildSelectionMode.Hierarchical)
                    if (view.Grid.IsGroupRowHandle(childRowHandle) && view.Grid.IsGroupRowExpanded(childRowHandle))
                    {
                        SelectChild(view, childRowHandle);
                    }
                view.DataControl.SelectItem(childRowHandle);
            }
            view.DataControl.EndSelection();
        }
        #endregion
    }
}
