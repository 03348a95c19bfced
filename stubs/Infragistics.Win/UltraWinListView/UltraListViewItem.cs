// Stand-in for Infragistics.Win.UltraWinListView.UltraListViewItem (Infragistics WinForms, not served here).
namespace Infragistics.Win.UltraWinListView
{
    public class UltraListViewItem
    {
        public object Value { get; set; }
    }
}
