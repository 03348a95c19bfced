// Stand-in for DevExpress.XtraEditors.Mask.AutoCompleteType (DevExpress 17.2 WinForms, not served here).
namespace DevExpress.XtraEditors.Mask
{
    public enum AutoCompleteType
    {
        Default
    }
}
