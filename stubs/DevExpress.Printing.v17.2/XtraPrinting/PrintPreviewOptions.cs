// Stand-in for DevExpress.XtraPrinting.PrintPreviewOptions (DevExpress 17.2, not served here):
// where and in which format a preview saves and sends the document.
namespace DevExpress.XtraPrinting
{
    public class PrintPreviewOptions
    {
        public PrintingSystemCommand DefaultExportFormat { get; set; }

        public PrintingSystemCommand DefaultSendFormat { get; set; }

        public string DefaultDirectory { get; set; } = string.Empty;

        public string DefaultFileName { get; set; } = "Document";

        public SaveMode SaveMode { get; set; }
    }
}
