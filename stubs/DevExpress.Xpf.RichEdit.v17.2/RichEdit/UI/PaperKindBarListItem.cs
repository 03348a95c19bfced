// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.RichEdit.v17.2): DevExpress.Xpf.RichEdit.UI.PaperKindBarListItem. It draws nothing of its own;
// only the members that the parts call are here.

using DevExpress.Xpf.Bars;

namespace DevExpress.Xpf.RichEdit.UI
{
    /// <summary>A bar item listing paper sizes.</summary>
    public class PaperKindBarListItem : BarListItem
    {
    }
}
