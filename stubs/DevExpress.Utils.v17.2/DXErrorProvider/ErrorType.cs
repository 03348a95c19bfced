// Stand-in for DevExpress.XtraEditors.DXErrorProvider.ErrorType (DevExpress 17.2, not served here):
// how serious an editor's validation error is. Kept in the Utils stand-in so that WPF and
// WinForms editors share it.
namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ErrorType
    {
        Default,
        Critical
    }
}
