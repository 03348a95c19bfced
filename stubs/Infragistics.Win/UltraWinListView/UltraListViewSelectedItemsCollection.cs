// Stand-in for Infragistics.Win.UltraWinListView.UltraListViewSelectedItemsCollection (Infragistics WinForms, not served here):
// the selected items of a list view; every change raises the list view's ItemSelectionChanged.
using System.Collections.ObjectModel;

namespace Infragistics.Win.UltraWinListView
{
    public class UltraListViewSelectedItemsCollection : Collection<UltraListViewItem>
    {
        private readonly UltraListView _owner;

        internal UltraListViewSelectedItemsCollection(UltraListView owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, UltraListViewItem item)
        {
            if (Contains(item))
                return;
            base.InsertItem(index, item);
            _owner.OnSelectionChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            _owner.OnSelectionChanged();
        }

        protected override void ClearItems()
        {
            if (Count == 0)
                return;
            base.ClearItems();
            _owner.OnSelectionChanged();
        }
    }
}
