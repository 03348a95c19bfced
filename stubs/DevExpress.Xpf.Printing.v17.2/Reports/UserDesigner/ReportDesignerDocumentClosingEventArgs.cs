// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Printing.v17.2): DevExpress.Xpf.Reports.UserDesigner.ReportDesignerDocumentClosingEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using DevExpress.XtraReports.UI;

namespace DevExpress.Xpf.Reports.UserDesigner
{
    /// <summary>Raised before a designer document closes; the designer's own unsaved-changes question can be turned off.</summary>
    public class ReportDesignerDocumentClosingEventArgs : EventArgs
    {
        public ReportDesignerDocumentClosingEventArgs(ReportDesignerDocument document)
        {
            Document = document;
            ShowConfirmationMessageIfDocumentContainsUnsavedChanges = true;
        }

        public ReportDesignerDocument Document { get; }

        public bool ShowConfirmationMessageIfDocumentContainsUnsavedChanges { get; set; }

        public bool Cancel { get; set; }
    }
}
