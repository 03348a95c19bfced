// Stand-in for DevExpress.XtraEditors.GroupControl (DevExpress 17.2 WinForms, not served here): a plain GroupBox.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class GroupControl : GroupBox, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
