// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.TreeListColumn. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using DevExpress.Utils;
using DevExpress.XtraGrid;

namespace DevExpress.Xpf.Grid
{
    /// <summary>A column of a tree list.</summary>
    public class TreeListColumn : GridColumn
    {
    }
}
