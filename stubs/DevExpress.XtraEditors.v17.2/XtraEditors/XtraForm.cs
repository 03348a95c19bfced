// Stand-in for DevExpress.XtraEditors.XtraForm (DevExpress 17.2 WinForms, not served here): a plain Form.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
    }
}
