// Stand-in for Infragistics.Win.UltraWinListView.UltraListView (Infragistics WinForms, not served here):
// a plain Control holding items and the selected ones; a change of the selection raises ItemSelectionChanged.
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinListView
{
    public class UltraListView : Control, ISupportInitialize
    {
        public UltraListView()
        {
            Items = new UltraListViewItemsCollection(this);
            SelectedItems = new UltraListViewSelectedItemsCollection(this);
        }

        public UltraListViewItemsCollection Items { get; }

        public UltraListViewSelectedItemsCollection SelectedItems { get; }

        public UltraListViewItemSettings ItemSettings { get; } = new UltraListViewItemSettings();

        public UltraListViewListSettings ViewSettingsList { get; } = new UltraListViewListSettings();

        public UltraListViewStyle View { get; set; }

        public event ItemSelectionChangedEventHandler ItemSelectionChanged;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        internal void OnSelectionChanged()
        {
            ItemSelectionChanged?.Invoke(this, new ItemSelectionChangedEventArgs(this));
        }
    }
}
