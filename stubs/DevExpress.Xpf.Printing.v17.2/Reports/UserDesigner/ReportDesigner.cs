// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Printing.v17.2): DevExpress.Xpf.Reports.UserDesigner.ReportDesigner. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Controls;
using DevExpress.XtraReports.UI;

namespace DevExpress.Xpf.Reports.UserDesigner
{
    /// <summary>The report designer: it keeps the report that is open (ActiveDocument). It draws nothing of its own.</summary>
    public class ReportDesigner : Control
    {
        public ReportDesignerDocument ActiveDocument { get; private set; }

        public event ReportDesignerDocumentClosingEventHandler DocumentClosing;

        /// <summary>Opens the report (closing the one that is open).</summary>
        public ReportDesignerDocument OpenDocument(XtraReport report)
        {
            if (!CloseDocument())
            {
                return ActiveDocument;
            }

            ActiveDocument = new ReportDesignerDocument(report);
            return ActiveDocument;
        }

        /// <summary>Closes the open report unless a DocumentClosing handler cancels it.</summary>
        public bool CloseDocument()
        {
            if (ActiveDocument == null)
            {
                return true;
            }

            var e = new ReportDesignerDocumentClosingEventArgs(ActiveDocument);
            DocumentClosing?.Invoke(this, e);

            if (e.Cancel)
            {
                return false;
            }

            ActiveDocument = null;
            return true;
        }
    }
}
