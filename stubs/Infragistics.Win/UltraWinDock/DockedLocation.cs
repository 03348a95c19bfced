// Stand-in for Infragistics.Win.UltraWinDock.DockedLocation (Infragistics WinForms, not served here).
namespace Infragistics.Win.UltraWinDock
{
    public enum DockedLocation
    {
        Floating,
        DockedLeft,
        DockedRight,
        DockedTop,
        DockedBottom
    }
}
