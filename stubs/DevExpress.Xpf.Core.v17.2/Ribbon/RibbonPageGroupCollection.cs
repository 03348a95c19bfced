// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Ribbon.RibbonPageGroupCollection. It draws nothing of its own;
// only the members that the parts call are here.

using System.Collections.ObjectModel;

namespace DevExpress.Xpf.Ribbon
{
    public class RibbonPageGroupCollection : ObservableCollection<RibbonPageGroup>
    {
        /// <summary>The group with the name, or null.</summary>
        public RibbonPageGroup this[string name]
        {
            get { return System.Linq.Enumerable.FirstOrDefault(this, group => group.Name == name); }
        }
    }
}
