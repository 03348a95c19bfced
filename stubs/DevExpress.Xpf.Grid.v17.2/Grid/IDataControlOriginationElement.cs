// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.IDataControlOriginationElement. It draws nothing of its own;
// only the members that the parts call are here.

using System;

namespace DevExpress.Xpf.Grid
{
    /// <summary>Where a control of the grid was made from (for master-detail copies).</summary>
    public interface IDataControlOriginationElement
    {
    }
}
