// Stand-in for Infragistics.Win.UltraWinEditors.UltraTextEditor (Infragistics WinForms, not served here): a plain TextBox.
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraTextEditor : TextBox, ISupportInitialize
    {
        public new UIElementBorderStyle BorderStyle { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
