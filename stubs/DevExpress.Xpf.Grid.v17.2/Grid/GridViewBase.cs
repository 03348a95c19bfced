// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.GridViewBase. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Grid
{
    /// <summary>A view of a grid with grouping.</summary>
    public abstract class GridViewBase : GridDataViewBase
    {
        public static readonly DependencyProperty ShowGroupPanelProperty =
            DependencyProperty.Register(nameof(ShowGroupPanel), typeof(bool), typeof(GridViewBase), new PropertyMetadata(true));

        public static readonly DependencyProperty AllowGroupingProperty =
            DependencyProperty.Register(nameof(AllowGrouping), typeof(bool), typeof(GridViewBase), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowGroupedColumnsProperty =
            DependencyProperty.Register(nameof(ShowGroupedColumns), typeof(bool), typeof(GridViewBase));

        public static readonly DependencyProperty ImmediateUpdateRowPositionProperty =
            DependencyProperty.Register(nameof(ImmediateUpdateRowPosition), typeof(bool), typeof(GridViewBase), new PropertyMetadata(true));

        public static readonly DependencyProperty GroupSummaryDisplayModeProperty =
            DependencyProperty.Register(nameof(GroupSummaryDisplayMode), typeof(GroupSummaryDisplayMode), typeof(GridViewBase), new PropertyMetadata(GroupSummaryDisplayMode.Default));

        public bool ShowGroupPanel
        {
            get { return (bool)GetValue(ShowGroupPanelProperty); }
            set { SetValue(ShowGroupPanelProperty, value); }
        }

        public bool AllowGrouping
        {
            get { return (bool)GetValue(AllowGroupingProperty); }
            set { SetValue(AllowGroupingProperty, value); }
        }

        public bool ShowGroupedColumns
        {
            get { return (bool)GetValue(ShowGroupedColumnsProperty); }
            set { SetValue(ShowGroupedColumnsProperty, value); }
        }

        public bool ImmediateUpdateRowPosition
        {
            get { return (bool)GetValue(ImmediateUpdateRowPositionProperty); }
            set { SetValue(ImmediateUpdateRowPositionProperty, value); }
        }

        public GroupSummaryDisplayMode GroupSummaryDisplayMode
        {
            get { return (GroupSummaryDisplayMode)GetValue(GroupSummaryDisplayModeProperty); }
            set { SetValue(GroupSummaryDisplayModeProperty, value); }
        }

        /// <summary>The grid of this view.</summary>
        public GridControl Grid
        {
            get { return DataControl as GridControl; }
        }
    }
}
