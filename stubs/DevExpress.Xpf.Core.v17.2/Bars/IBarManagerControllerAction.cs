// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Bars.IBarManagerControllerAction. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Bars
{
    /// <summary>Something that a bar, menu or ribbon group can hold: an item or a link to one.</summary>
    public interface IBarManagerControllerAction
    {
    }
}
