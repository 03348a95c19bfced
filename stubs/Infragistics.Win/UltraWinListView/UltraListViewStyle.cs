// Stand-in for Infragistics.Win.UltraWinListView.UltraListViewStyle (Infragistics WinForms, not served here).
namespace Infragistics.Win.UltraWinListView
{
    public enum UltraListViewStyle
    {
        Default,
        Tile
    }
}
