// Stand-in for DevExpress.XtraPrinting.HtmlExportOptions (DevExpress 17.2, not served here).
namespace DevExpress.XtraPrinting
{
    public class HtmlExportOptions : ExportOptionsBase
    {
        public bool EmbedImagesInHTML { get; set; }

        public HtmlExportMode ExportMode { get; set; }
    }
}
