// Stand-in for DevExpress.XtraEditors.Mask.MaskType (DevExpress 17.2 WinForms, not served here).
namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType
    {
        None
    }
}
