// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Docking.Base.ILayoutAdapter. It draws nothing of its own;
// only the members that the parts call are here.

using DevExpress.Xpf.Docking;

namespace DevExpress.Xpf.Docking.Base
{
    /// <summary>Names the group (by its name) that an item of DockLayoutManager.ItemsSource goes to.</summary>
    public interface ILayoutAdapter
    {
        string Resolve(DockLayoutManager owner, object item);
    }
}
