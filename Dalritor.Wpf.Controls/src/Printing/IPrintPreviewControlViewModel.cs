using System;
using DevExpress.Xpf.DocumentViewer;
using DevExpress.XtraPrinting;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.Printing
{
    /// <summary>
    /// View model of a print preview: builds the document to show.
    /// </summary>
    public interface IPrintPreviewControlViewModel
    {
        ZoomMode ZoomMode { get; }

        /// <summary>
        /// Builds the document link; reportUid and reportName tell what to write to the audit log.
        /// Null when there is nothing to show.
        /// </summary>
        ILink GetReport(out Guid? reportUid, out string reportName);

        RelayCommand RefreshCommand { get; set; }
    }
}
