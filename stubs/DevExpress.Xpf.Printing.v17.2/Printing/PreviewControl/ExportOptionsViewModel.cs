// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Printing.v17.2): DevExpress.Xpf.Printing.PreviewControl.ExportOptionsViewModel. It draws nothing of its own;
// only the members that the parts call are here.

using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.XtraPrinting;

namespace DevExpress.Xpf.Printing.PreviewControl
{
    /// <summary>The export settings asked for: the format and the file (proposed from the export options).</summary>
    public class ExportOptionsViewModel
    {
        private ExportOptionsViewModel(PrintingSystemBase printingSystem, ExportFormat format, IEnumerable<ExportFormat> hiddenFormats)
        {
            PrintingSystem = printingSystem;
            ExportFormat = format;
            var options = printingSystem.ExportOptions.PrintPreview;
            FileName = Path.Combine(options.DefaultDirectory ?? string.Empty, (options.DefaultFileName ?? "Document") + "." + format.ToString().ToLowerInvariant());
        }

        public PrintingSystemBase PrintingSystem { get; }

        public ExportFormat ExportFormat { get; set; }

        public string FileName { get; set; }

        public static ExportOptionsViewModel Create(PrintingSystemBase printingSystem, ExportFormat format, IEnumerable<ExportFormat> hiddenFormats)
        {
            return new ExportOptionsViewModel(printingSystem, format, hiddenFormats);
        }
    }
}
