// Stand-in for DevExpress 17.2 WPF (DevExpress.Mvvm.v17.2): DevExpress.Mvvm.UI.Interactivity.BehaviorCollection. It draws nothing of its own;
// only the members that the parts call are here.

using System.Collections.ObjectModel;
using System.Windows;

namespace DevExpress.Mvvm.UI.Interactivity
{
    /// <summary>The behaviors of an element: each one is attached when added and detached when removed.</summary>
    public class BehaviorCollection : ObservableCollection<Behavior>
    {
        internal BehaviorCollection(DependencyObject owner)
        {
            CollectionChanged += (sender, e) =>
            {
                if (e.OldItems != null)
                {
                    foreach (Behavior behavior in e.OldItems)
                    {
                        behavior.Detach();
                    }
                }

                if (e.NewItems != null)
                {
                    foreach (Behavior behavior in e.NewItems)
                    {
                        behavior.Attach(owner);
                    }
                }
            };
        }
    }
}
