// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Data.IDataProviderOwner. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Data
{
    /// <summary>The control whose rows a data provider serves.</summary>
    public interface IDataProviderOwner
    {
    }
}
