// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.LayoutControl.LayoutControlController. It draws nothing of its own;
// only the members that the parts call are here.

using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;

namespace DevExpress.Xpf.LayoutControl
{
    /// <summary>Raises ModelChanged when the layout changes while it is customized.</summary>
    public class LayoutControlController
    {
        internal LayoutControlController()
        {
            CustomizationController = new LayoutControlCustomizationController();
        }

        public LayoutControlCustomizationController CustomizationController { get; }

        public event LayoutControlModelChangedEventHandler ModelChanged;

        internal void OnModelChanged(object sender, LayoutControlModelChangedEventArgs e)
        {
            ModelChanged?.Invoke(sender, e);
        }
    }
}
