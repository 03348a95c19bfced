// Stand-in for DevExpress.XtraEditors.LabelControl (DevExpress 17.2 WinForms, not served here): a plain Label.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class LabelControl : Label
    {
    }
}
