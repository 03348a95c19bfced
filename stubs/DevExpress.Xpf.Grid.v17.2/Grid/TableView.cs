// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.TableView. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Input;
using DevExpress.Utils;

namespace DevExpress.Xpf.Grid
{
    /// <summary>A table view of a grid.</summary>
    public class TableView : GridViewBase
    {
        public static readonly DependencyProperty ShowCheckBoxSelectorColumnProperty =
            DependencyProperty.Register(nameof(ShowCheckBoxSelectorColumn), typeof(bool), typeof(TableView));

        public static readonly DependencyProperty AllowPartialGroupingProperty =
            DependencyProperty.Register(nameof(AllowPartialGrouping), typeof(bool), typeof(TableView));

        public static readonly DependencyProperty AllowFixedGroupsProperty =
            DependencyProperty.Register(nameof(AllowFixedGroups), typeof(DefaultBoolean), typeof(TableView), new PropertyMetadata(DefaultBoolean.Default));

        public static readonly DependencyProperty AllowCellMergeProperty =
            DependencyProperty.Register(nameof(AllowCellMerge), typeof(bool), typeof(TableView));

        public static readonly DependencyProperty PrintAllDetailsProperty =
            DependencyProperty.Register(nameof(PrintAllDetails), typeof(DefaultBoolean), typeof(TableView), new PropertyMetadata(DefaultBoolean.Default));

        public bool ShowCheckBoxSelectorColumn
        {
            get { return (bool)GetValue(ShowCheckBoxSelectorColumnProperty); }
            set { SetValue(ShowCheckBoxSelectorColumnProperty, value); }
        }

        public bool AllowPartialGrouping
        {
            get { return (bool)GetValue(AllowPartialGroupingProperty); }
            set { SetValue(AllowPartialGroupingProperty, value); }
        }

        public DefaultBoolean AllowFixedGroups
        {
            get { return (DefaultBoolean)GetValue(AllowFixedGroupsProperty); }
            set { SetValue(AllowFixedGroupsProperty, value); }
        }

        public bool AllowCellMerge
        {
            get { return (bool)GetValue(AllowCellMergeProperty); }
            set { SetValue(AllowCellMergeProperty, value); }
        }

        public DefaultBoolean PrintAllDetails
        {
            get { return (DefaultBoolean)GetValue(PrintAllDetailsProperty); }
            set { SetValue(PrintAllDetailsProperty, value); }
        }

        /// <summary>Moves the focus to the row shown at the place.</summary>
        public void MoveFocusedRow(int visibleIndex)
        {
            var control = DataControl;

            if (control != null)
            {
                FocusedRowHandle = control.GetRowHandleByVisibleIndex(visibleIndex);
            }
        }

        /// <summary>Opens the editor of the focused cell (no editor is shown here) unless a ShowingEditor handler cancels it.</summary>
        public void ShowEditor()
        {
            RaiseShowingEditor();
        }

        /// <summary>Posts the value of the open editor (no editor is shown here).</summary>
        public void PostEditor()
        {
        }
    }
}
