// Stand-in for DevExpress 17.2 WPF (DevExpress.Mvvm.v17.2): DevExpress.Mvvm.ILockable. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Mvvm
{
    /// <summary>An object whose updates can be held back between BeginUpdate and EndUpdate.</summary>
    public interface ILockable
    {
        bool IsLockUpdate { get; }

        void BeginUpdate();

        void EndUpdate();
    }
}
