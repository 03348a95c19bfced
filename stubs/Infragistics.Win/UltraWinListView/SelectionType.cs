// Stand-in for Infragistics.Win.UltraWinListView.SelectionType (Infragistics WinForms, not served here).
namespace Infragistics.Win.UltraWinListView
{
    public enum SelectionType
    {
        Default,
        Extended
    }
}
