// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Data.DataProviderBase. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Data
{
    /// <summary>The base of the data providers of data controls.</summary>
    public abstract class DataProviderBase
    {
    }
}
