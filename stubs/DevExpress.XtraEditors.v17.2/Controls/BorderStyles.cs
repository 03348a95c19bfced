// Stand-in for DevExpress.XtraEditors.Controls.BorderStyles (DevExpress 17.2 WinForms, not served here).
namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles
    {
        Default,
        NoBorder
    }
}
