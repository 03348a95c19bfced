// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Core.TabControlSelectionChangedEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Core
{
    /// <summary>The tab that was selected and the one that was before.</summary>
    public class TabControlSelectionChangedEventArgs : RoutedEventArgs
    {
        public TabControlSelectionChangedEventArgs(object oldSelectedItem, object newSelectedItem)
        {
            OldSelectedItem = oldSelectedItem;
            NewSelectedItem = newSelectedItem;
        }

        public object OldSelectedItem { get; }

        public object NewSelectedItem { get; }
    }
}
