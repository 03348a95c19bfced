// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Printing.v17.2): DevExpress.Xpf.Reports.UserDesigner.ReportDesignerDocument. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using DevExpress.XtraReports.UI;

namespace DevExpress.Xpf.Reports.UserDesigner
{
    /// <summary>A report open in the designer. Nothing edits it here, so it has changes only when told so.</summary>
    public class ReportDesignerDocument
    {
        public ReportDesignerDocument(XtraReport report)
        {
            Report = report;
        }

        public XtraReport Report { get; }

        public bool HasChanges { get; set; }
    }
}
