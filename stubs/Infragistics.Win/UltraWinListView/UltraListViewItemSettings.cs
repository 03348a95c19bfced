// Stand-in for Infragistics.Win.UltraWinListView.UltraListViewItemSettings (Infragistics WinForms, not served here).
namespace Infragistics.Win.UltraWinListView
{
    public class UltraListViewItemSettings
    {
        public bool HideSelection { get; set; } = true;

        public SelectionType SelectionType { get; set; }
    }
}
