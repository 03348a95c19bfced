// Stand-in for DevExpress.XtraReports.UserDesigner.XRDesignRibbonForm (DevExpress 17.2 WinForms, not served here):
// the report designer window. A plain WinForms Form around its design panel, which holds the
// opened report; it draws nothing of its own, so the report comes back as it was opened.
using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraReports.UserDesigner
{
    public class XRDesignRibbonForm : Form
    {
        public XRDesignRibbonForm()
        {
            DesignPanel = new XRDesignPanel { Dock = DockStyle.Fill };
            Controls.Add(DesignPanel);
        }

        public XRDesignPanel DesignPanel { get; }

        /// <summary>Opens the report in the design panel.</summary>
        public void OpenReport(XtraReport report)
        {
            DesignPanel.Report = report;
        }
    }
}
