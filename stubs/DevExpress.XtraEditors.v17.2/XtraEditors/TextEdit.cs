// Stand-in for DevExpress.XtraEditors.TextEdit (DevExpress 17.2 WinForms, not served here): a plain TextBox with its settings object.
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class TextEdit : TextBox
    {
        public RepositoryItemTextEdit Properties { get; } = new RepositoryItemTextEdit();
    }
}
