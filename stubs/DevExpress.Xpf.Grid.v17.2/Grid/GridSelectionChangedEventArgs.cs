// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.GridSelectionChangedEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System.ComponentModel;
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    /// <summary>How the selection of a data control changed.</summary>
    public class GridSelectionChangedEventArgs : RoutedEventArgs
    {
        public GridSelectionChangedEventArgs(DataControlBase source, CollectionChangeAction action, int controllerRow)
        {
            Source = source;
            Action = action;
            ControllerRow = controllerRow;
        }

        public CollectionChangeAction Action { get; }

        public int ControllerRow { get; }
    }
}
