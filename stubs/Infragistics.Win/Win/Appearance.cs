// Stand-in for Infragistics.Win.Appearance (Infragistics WinForms, not served here): colours held for an item.
using System.Drawing;

namespace Infragistics.Win
{
    public class Appearance
    {
        public Color ForeColor { get; set; }
    }
}
