// Stand-in for DevExpress.XtraEditors.SimpleButton (DevExpress 17.2 WinForms, not served here): a plain Button.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class SimpleButton : Button
    {
    }
}
