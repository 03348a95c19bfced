// Stand-in for DevExpress.XtraEditors.MemoEdit (DevExpress 17.2 WinForms, not served here): a multi-line TextEdit.
namespace DevExpress.XtraEditors
{
    public class MemoEdit : TextEdit
    {
        public MemoEdit()
        {
            Multiline = true;
        }
    }
}
