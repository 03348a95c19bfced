// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Bars.SuperTipItemBase. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Bars
{
    /// <summary>One part of a <see cref="SuperTip"/>.</summary>
    public abstract class SuperTipItemBase : FrameworkContentElement
    {
    }
}
