// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Core.DXTabControl. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows.Controls;

namespace DevExpress.Xpf.Core
{
    /// <summary>A tab control; here a plain WPF tab control that tells the old and new selected tab.</summary>
    public class DXTabControl : TabControl
    {
        public new event TabControlSelectionChangedEventHandler SelectionChanged;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            var oldItem = e.RemovedItems.Count > 0 ? e.RemovedItems[0] : null;
            var newItem = e.AddedItems.Count > 0 ? e.AddedItems[0] : null;
            SelectionChanged?.Invoke(this, new TabControlSelectionChangedEventArgs(oldItem, newItem));
        }
    }
}
