// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.RowDefinition. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Grid
{
    /// <summary>A row of a card's layout.</summary>
    public class RowDefinition : System.Windows.Controls.RowDefinition
    {
    }
}
