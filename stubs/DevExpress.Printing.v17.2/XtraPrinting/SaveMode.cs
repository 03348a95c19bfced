// Stand-in for DevExpress.XtraPrinting.SaveMode (DevExpress 17.2, not served here).
namespace DevExpress.XtraPrinting
{
    public enum SaveMode
    {
        UsingSaveFileDialog,
        UsingDefaultPath
    }
}
