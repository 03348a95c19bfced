// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Printing.v17.2): DevExpress.Xpf.Reports.UserDesigner.ReportDesignerDocumentClosingEventHandler. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using DevExpress.XtraReports.UI;

namespace DevExpress.Xpf.Reports.UserDesigner
{
    public delegate void ReportDesignerDocumentClosingEventHandler(object sender, ReportDesignerDocumentClosingEventArgs e);
}
