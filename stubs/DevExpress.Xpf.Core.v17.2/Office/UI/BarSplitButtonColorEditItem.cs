// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Office.UI.BarSplitButtonColorEditItem. It draws nothing of its own;
// only the members that the parts call are here.

using DevExpress.Xpf.Bars;

namespace DevExpress.Xpf.Office.UI
{
    /// <summary>A split button item that picks a colour.</summary>
    public class BarSplitButtonColorEditItem : BarSplitButtonItem
    {
    }
}
