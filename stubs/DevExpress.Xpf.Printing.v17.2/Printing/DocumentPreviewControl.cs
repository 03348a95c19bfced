// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Printing.v17.2): DevExpress.Xpf.Printing.DocumentPreviewControl. It draws nothing of its own;
// only the members that the parts call are here.

using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.XtraPrinting;
using DevExpress.Xpf.Printing.PreviewControl;

namespace DevExpress.Xpf.Printing
{
    /// <summary>
    /// Shows the document of DocumentSource (a link, whose document it builds). Exporting asks
    /// (ShowExportOptionsDialog) for the file; the stand-in shows no dialog and so answers no. The
    /// document itself is saved with Export(ExportOptionsViewModel). It draws nothing of its own.
    /// </summary>
    public class DocumentPreviewControl : Control
    {
        public static readonly DependencyProperty DocumentSourceProperty =
            DependencyProperty.Register(nameof(DocumentSource), typeof(object), typeof(DocumentPreviewControl), new PropertyMetadata(null, OnDocumentSourceChanged));

        public static readonly DependencyProperty ZoomModeProperty =
            DependencyProperty.Register(nameof(ZoomMode), typeof(DevExpress.Xpf.DocumentViewer.ZoomMode), typeof(DocumentPreviewControl), new PropertyMetadata(DevExpress.Xpf.DocumentViewer.ZoomMode.ActualSize));

        public DocumentPreviewControl()
        {
            HiddenExportFormats = new List<ExportFormat>();
        }

        public object DocumentSource
        {
            get { return GetValue(DocumentSourceProperty); }
            set { SetValue(DocumentSourceProperty, value); }
        }

        public DevExpress.Xpf.DocumentViewer.ZoomMode ZoomMode
        {
            get { return (DevExpress.Xpf.DocumentViewer.ZoomMode)GetValue(ZoomModeProperty); }
            set { SetValue(ZoomModeProperty, value); }
        }

        /// <summary>The document shown: the printing system of the DocumentSource link.</summary>
        public DocumentViewModel Document { get; private set; }

        public IEnumerable<ExportFormat> HiddenExportFormats { get; set; }

        /// <summary>Asks for the export file and settings; with no dialog to show, the answer is no.</summary>
        public virtual bool ShowExportOptionsDialog(ExportOptionsViewModel viewModel)
        {
            return false;
        }

        /// <summary>Exports the document to a file in the format (the document's default when null), when the export dialog agrees.</summary>
        public virtual void Export(ExportFormat? format)
        {
            if (Document == null)
            {
                return;
            }

            var viewModel = ExportOptionsViewModel.Create(Document.PrintingSystem, format ?? Document.DefaultExportFormat, HiddenExportFormats);

            if (ShowExportOptionsDialog(viewModel))
            {
                Export(viewModel);
            }
        }

        /// <summary>Saves the document to the file of the view model.</summary>
        public void Export(ExportOptionsViewModel viewModel)
        {
            if (Document == null || string.IsNullOrEmpty(viewModel.FileName))
            {
                return;
            }

            using (var stream = File.Create(viewModel.FileName))
            {
                Document.PrintingSystem.SaveDocument(stream);
            }
        }

        private static void OnDocumentSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (DocumentPreviewControl)d;
            var link = e.NewValue as ILink;
            control.Document = link == null ? null : new DocumentViewModel(link.PrintingSystem);
        }
    }
}
