// Stand-in for DevExpress.XtraPrinting.ExportOptions (DevExpress 17.2, not served here):
// the export settings of a printing system.
namespace DevExpress.XtraPrinting
{
    public class ExportOptions
    {
        public PrintPreviewOptions PrintPreview { get; } = new PrintPreviewOptions();

        public DocxExportOptions Docx { get; } = new DocxExportOptions();
    }
}
