// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.GridColumn. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using DevExpress.Utils;
using DevExpress.XtraGrid;

namespace DevExpress.Xpf.Grid
{
    /// <summary>A column of a grid, with its grouping.</summary>
    public class GridColumn : ColumnBase
    {
        public static readonly DependencyProperty GroupIndexProperty =
            DependencyProperty.Register(nameof(GroupIndex), typeof(int), typeof(GridColumn), new PropertyMetadata(-1, OnGroupChanged));

        public static readonly DependencyProperty AllowGroupingProperty =
            DependencyProperty.Register(nameof(AllowGrouping), typeof(DefaultBoolean), typeof(GridColumn), new PropertyMetadata(DefaultBoolean.Default));

        public static readonly DependencyProperty GroupIntervalProperty =
            DependencyProperty.Register(nameof(GroupInterval), typeof(ColumnGroupInterval), typeof(GridColumn), new PropertyMetadata(ColumnGroupInterval.Default));

        public int GroupIndex
        {
            get { return (int)GetValue(GroupIndexProperty); }
            set { SetValue(GroupIndexProperty, value); }
        }

        public bool IsGrouped
        {
            get { return GroupIndex > -1; }
        }

        public DefaultBoolean AllowGrouping
        {
            get { return (DefaultBoolean)GetValue(AllowGroupingProperty); }
            set { SetValue(AllowGroupingProperty, value); }
        }

        public ColumnGroupInterval GroupInterval
        {
            get { return (ColumnGroupInterval)GetValue(GroupIntervalProperty); }
            set { SetValue(GroupIntervalProperty, value); }
        }

        private static void OnGroupChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((GridColumn)d).OnDataChanged();
        }
    }
}
