// Stand-in for DevExpress.XtraReports.UserDesigner.XRDesignPanel (DevExpress 17.2 WinForms, not served here):
// the panel of a report designer, holding the report being designed. A plain WinForms Panel that
// draws nothing of its own.
using System.Windows.Forms;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraReports.UserDesigner
{
    public class XRDesignPanel : Panel
    {
        /// <summary>The report open in the designer (null while none is open).</summary>
        public XtraReport Report { get; internal set; }
    }
}
