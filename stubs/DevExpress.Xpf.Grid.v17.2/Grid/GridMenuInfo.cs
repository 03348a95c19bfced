// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.GridMenuInfo. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Grid
{
    /// <summary>What a grid menu was opened on.</summary>
    public class GridMenuInfo
    {
        public GridMenuInfo(GridMenuType menuType, DataViewBase view)
        {
            MenuType = menuType;
            View = view;
        }

        public GridMenuType MenuType { get; }

        public DataViewBase View { get; }
    }
}
