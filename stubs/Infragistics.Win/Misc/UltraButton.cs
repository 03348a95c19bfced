// Stand-in for Infragistics.Win.Misc.UltraButton (Infragistics WinForms, not served here): a plain Button.
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public class UltraButton : Button
    {
        public UIElementButtonStyle ButtonStyle { get; set; }
    }
}
