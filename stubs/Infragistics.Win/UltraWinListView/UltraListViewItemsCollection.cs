// Stand-in for Infragistics.Win.UltraWinListView.UltraListViewItemsCollection (Infragistics WinForms, not served here):
// the items of a list view; an item taken out of the list leaves the selection too.
using System.Collections.ObjectModel;

namespace Infragistics.Win.UltraWinListView
{
    public class UltraListViewItemsCollection : Collection<UltraListViewItem>
    {
        private readonly UltraListView _owner;

        internal UltraListViewItemsCollection(UltraListView owner)
        {
            _owner = owner;
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _owner.SelectedItems.Clear();
        }

        protected override void RemoveItem(int index)
        {
            UltraListViewItem item = this[index];
            base.RemoveItem(index);
            _owner.SelectedItems.Remove(item);
        }
    }
}
