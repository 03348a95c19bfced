// Stand-in for DevExpress.XtraPrinting.HtmlExportMode (DevExpress 17.2, not served here).
namespace DevExpress.XtraPrinting
{
    public enum HtmlExportMode
    {
        SingleFile
    }
}
