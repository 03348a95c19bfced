// Stand-in for DevExpress.XtraPrinting.DocxExportOptions (DevExpress 17.2, not served here).
namespace DevExpress.XtraPrinting
{
    public class DocxExportOptions : ExportOptionsBase
    {
        public bool TableLayout { get; set; }
    }
}
