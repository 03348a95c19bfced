// Stand-in for Infragistics.Win.UltraWinListView.ItemSelectionChangedEventArgs (Infragistics WinForms, not served here).
using System;

namespace Infragistics.Win.UltraWinListView
{
    public class ItemSelectionChangedEventArgs : EventArgs
    {
        public ItemSelectionChangedEventArgs(UltraListView listView)
        {
            SelectedItems = listView.SelectedItems;
        }

        public UltraListViewSelectedItemsCollection SelectedItems { get; }
    }
}
