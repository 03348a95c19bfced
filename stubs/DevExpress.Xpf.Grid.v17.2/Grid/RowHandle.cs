// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.RowHandle. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Grid
{
    /// <summary>A row handle, as a menu or hit test reports it.</summary>
    public class RowHandle
    {
        public RowHandle(int value)
        {
            Value = value;
        }

        public int Value { get; }
    }
}
