// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Printing.v17.2): DevExpress.Xpf.Printing.PreviewControl.DocumentViewModel. It draws nothing of its own;
// only the members that the parts call are here.

using DevExpress.XtraPrinting;

namespace DevExpress.Xpf.Printing.PreviewControl
{
    /// <summary>The document shown by a preview: its printing system and default export format.</summary>
    public class DocumentViewModel
    {
        public DocumentViewModel(PrintingSystemBase printingSystem)
        {
            PrintingSystem = printingSystem;
        }

        public PrintingSystemBase PrintingSystem { get; }

        public ExportFormat DefaultExportFormat
        {
            get { return PrintingSystem.ExportOptions.PrintPreview.DefaultExportFormat == PrintingSystemCommand.ExportXlsx ? ExportFormat.Xlsx : ExportFormat.Pdf; }
        }
    }
}
