// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.GridMenuEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System.Collections.ObjectModel;
using System.Windows;
using DevExpress.Xpf.Bars;

namespace DevExpress.Xpf.Grid
{
    /// <summary>A grid menu about to open: its kind and the items it will show (which handlers may change).</summary>
    public class GridMenuEventArgs : RoutedEventArgs
    {
        public GridMenuEventArgs(GridMenuInfo menuInfo)
        {
            MenuInfo = menuInfo;
            Customizations = new ObservableCollection<IBarManagerControllerAction>();
        }

        public GridMenuInfo MenuInfo { get; }

        public GridMenuType MenuType
        {
            get { return MenuInfo.MenuType; }
        }

        public ObservableCollection<IBarManagerControllerAction> Customizations { get; }
    }
}
