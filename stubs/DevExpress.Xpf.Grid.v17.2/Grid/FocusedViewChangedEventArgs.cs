// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.FocusedViewChangedEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Grid
{
    /// <summary>The focused view of a master-detail grid that changed.</summary>
    public class FocusedViewChangedEventArgs : RoutedEventArgs
    {
        public FocusedViewChangedEventArgs(DataViewBase oldView, DataViewBase newView)
        {
            OldView = oldView;
            NewView = newView;
        }

        public DataViewBase OldView { get; }

        public DataViewBase NewView { get; }
    }
}
