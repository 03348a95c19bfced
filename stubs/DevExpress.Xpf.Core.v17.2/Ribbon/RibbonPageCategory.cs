// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Ribbon.RibbonPageCategory. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Markup;

namespace DevExpress.Xpf.Ribbon
{
    /// <summary>A category of pages shown for a context.</summary>
    public class RibbonPageCategory : RibbonPageCategoryBase
    {
    }
}
