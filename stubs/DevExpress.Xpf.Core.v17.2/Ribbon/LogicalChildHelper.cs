// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Ribbon.LogicalChildHelper. It draws nothing of its own;
// only the members that the parts call are here.

using System.Collections.Specialized;
using System.Windows;

namespace DevExpress.Xpf.Ribbon
{
    /// <summary>Adds and removes the items of a collection as logical children, so that they inherit the DataContext.</summary>
    internal static class LogicalChildHelper
    {
        internal static void Follow(INotifyCollectionChanged items, System.Action<object> add, System.Action<object> remove)
        {
            items.CollectionChanged += (sender, e) =>
            {
                if (e.OldItems != null)
                {
                    foreach (var item in e.OldItems)
                    {
                        remove(item);
                    }
                }

                if (e.NewItems != null)
                {
                    foreach (var item in e.NewItems)
                    {
                        add(item);
                    }
                }
            };
        }
    }
}
