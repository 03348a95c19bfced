// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.BaseEditStyleSettings. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Editors
{
    /// <summary>How a lookup editor shows its items (a plain list, checks, radios...).</summary>
    public abstract class BaseEditStyleSettings : DependencyObject
    {
    }
}
