// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.PropertyGrid.RowData. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.PropertyGrid
{
    /// <summary>A row of the property grid: its value and the row it is under.</summary>
    public class RowData : EditableDataObject
    {
        public RowData Parent { get; set; }
    }
}
