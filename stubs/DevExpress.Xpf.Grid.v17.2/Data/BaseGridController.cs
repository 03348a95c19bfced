// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Data.BaseGridController. It draws nothing of its own;
// only the members that the parts call are here.

using DevExpress.Data;

namespace DevExpress.Xpf.Data
{
    /// <summary>The base of the data controllers of grids.</summary>
    public abstract class BaseGridController : DataControllerBase
    {
    }
}
