// Stand-in for Infragistics.Win.UltraWinListView.ItemSelectionChangedEventHandler (Infragistics WinForms, not served here).
namespace Infragistics.Win.UltraWinListView
{
    public delegate void ItemSelectionChangedEventHandler(object sender, ItemSelectionChangedEventArgs e);
}
