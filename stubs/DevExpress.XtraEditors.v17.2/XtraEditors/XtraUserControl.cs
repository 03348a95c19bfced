// Stand-in for DevExpress.XtraEditors.XtraUserControl (DevExpress 17.2 WinForms, not served here): a plain UserControl.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class XtraUserControl : UserControl
    {
    }
}
