// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.CardView. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Input;
using DevExpress.Utils;

namespace DevExpress.Xpf.Grid
{
    /// <summary>A view of a grid that shows rows as cards.</summary>
    public class CardView : GridViewBase
    {
    }
}
