// Stand-in for Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor (Infragistics WinForms, not served here):
// a plain Control holding formatted (HTML-like) text as its Value.
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.FormattedLinkLabel
{
    public class UltraFormattedTextEditor : Control, ISupportInitialize
    {
        public object Value { get; set; }

        public bool ReadOnly { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
