// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Ribbon.RibbonDefaultPageCategory. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Markup;

namespace DevExpress.Xpf.Ribbon
{
    /// <summary>The category of the pages that are always shown.</summary>
    public class RibbonDefaultPageCategory : RibbonPageCategoryBase
    {
    }
}
