// Stand-in for Infragistics.Win.UltraWinListView.UltraListViewListSettings (Infragistics WinForms, not served here).
using System.Drawing;

namespace Infragistics.Win.UltraWinListView
{
    public class UltraListViewListSettings
    {
        public Size ImageSize { get; set; }

        public bool MultiColumn { get; set; } = true;
    }
}
