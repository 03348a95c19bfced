// Stand-in for DevExpress.XtraTab.XtraTabPage (DevExpress 17.2 WinForms, not served here): a plain TabPage.
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public class XtraTabPage : TabPage
    {
    }
}
