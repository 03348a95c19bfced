// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.PropertyGrid.PropertyDefinitionBase. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.PropertyGrid
{
    /// <summary>The base of the definitions of the rows of a property grid.</summary>
    public abstract class PropertyDefinitionBase : FrameworkContentElement
    {
    }
}
