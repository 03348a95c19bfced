// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.Native.IDataControlOriginationElement. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Grid.Native
{
    /// <summary>Where a control of the grid was made from (for master-detail copies).</summary>
    public interface IDataControlOriginationElement
    {
    }
}
