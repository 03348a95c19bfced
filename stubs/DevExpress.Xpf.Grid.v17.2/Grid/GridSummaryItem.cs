// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.GridSummaryItem. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public class GridSummaryItem : SummaryItemBase
    {
        public static readonly DependencyProperty ShowInGroupColumnFooterProperty =
            DependencyProperty.Register(nameof(ShowInGroupColumnFooter), typeof(string), typeof(GridSummaryItem), new PropertyMetadata(string.Empty));

        public string ShowInGroupColumnFooter
        {
            get { return (string)GetValue(ShowInGroupColumnFooterProperty); }
            set { SetValue(ShowInGroupColumnFooterProperty, value); }
        }
    }
}
