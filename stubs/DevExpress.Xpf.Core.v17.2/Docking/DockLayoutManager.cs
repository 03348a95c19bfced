// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Docking.DockLayoutManager. It draws nothing of its own;
// only the members that the parts call are here.

using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Xpf.Docking.Base;

namespace DevExpress.Xpf.Docking
{
    /// <summary>
    /// Holds a dock layout. For each item of ItemsSource it makes a panel (a document panel in a
    /// document group) whose DataContext is the item, and puts it in the group that the LayoutAdapter
    /// names; panels of removed items are taken out again. It draws nothing of its own.
    /// </summary>
    [ContentProperty("LayoutRoot")]
    public class DockLayoutManager : Control
    {
        public static readonly DependencyProperty LayoutRootProperty =
            DependencyProperty.Register(nameof(LayoutRoot), typeof(LayoutGroup), typeof(DockLayoutManager), new PropertyMetadata(null, OnLayoutRootChanged));

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(DockLayoutManager), new PropertyMetadata(null, OnItemsSourceChanged));

        public static readonly DependencyProperty LayoutAdapterProperty =
            DependencyProperty.Register(nameof(LayoutAdapter), typeof(ILayoutAdapter), typeof(DockLayoutManager));

        public DockLayoutManager()
        {
            FloatGroups = new FloatGroupCollection();
        }

        public LayoutGroup LayoutRoot
        {
            get { return (LayoutGroup)GetValue(LayoutRootProperty); }
            set { SetValue(LayoutRootProperty, value); }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public ILayoutAdapter LayoutAdapter
        {
            get { return (ILayoutAdapter)GetValue(LayoutAdapterProperty); }
            set { SetValue(LayoutAdapterProperty, value); }
        }

        /// <summary>
        /// This stub opens no window for a float group: FloatGroups only lists groups so that
        /// AllItems walks their items. In DevExpress, each float group is shown in a floating
        /// window of its own.
        /// </summary>
        public FloatGroupCollection FloatGroups { get; }

        /// <summary>
        /// No docking, floating or closing is done by this stub, so DockOperationCompleted is never
        /// raised; DevExpress raises it when such an operation ends.
        /// </summary>
        public event DockItemActivatedEventHandler DockItemActivated;

        public event MDIItemActivatedEventHandler MDIItemActivated;

        public event LayoutItemActivatedEventHandler LayoutItemActivated;

        public event DockOperationCompletedEventHandler DockOperationCompleted;

        /// <summary>Makes the item the active one and tells the handlers.</summary>
        public void Activate(BaseLayoutItem item)
        {
            // Here activation only moves the IsActive flag and raises the events. Unlike
            // DevExpress, it does not bring the item's tab to the front in its group or move
            // keyboard focus to it.
            var oldItem = AllItems().FirstOrDefault(i => i.IsActive && i != item);

            if (oldItem != null)
            {
                oldItem.IsActive = false;
            }

            item.IsActive = true;
            LayoutItemActivated?.Invoke(this, new LayoutItemActivatedEventArgs(item, oldItem));

            if (item is DocumentPanel)
            {
                MDIItemActivated?.Invoke(this, new MDIItemActivatedEventArgs(item, oldItem));
            }
            else
            {
                DockItemActivated?.Invoke(this, new DockItemActivatedEventArgs(item, oldItem));
            }
        }

        private System.Collections.Generic.IEnumerable<BaseLayoutItem> AllItems()
        {
            var groups = new System.Collections.Generic.List<LayoutGroup>();

            if (LayoutRoot != null)
            {
                groups.Add(LayoutRoot);
            }

            groups.AddRange(FloatGroups);

            for (var i = 0; i < groups.Count; i++)
            {
                foreach (var item in groups[i].Items)
                {
                    yield return item;

                    var group = item as LayoutGroup;

                    if (group != null)
                    {
                        groups.Add(group);
                    }
                }
            }
        }

        private void AddItem(object item)
        {
            var groupName = LayoutAdapter?.Resolve(this, item);
            var group = (string.IsNullOrEmpty(groupName) ? null : FindName(groupName) as LayoutGroup) ?? LayoutRoot;

            if (group == null)
            {
                return;
            }

            var panel = group is DocumentGroup ? new DocumentPanel() : new LayoutPanel();
            panel.DataContext = item;
            group.Items.Add(panel);
        }

        private void RemoveItem(object item)
        {
            foreach (var panel in AllItems().OfType<LayoutPanel>().Where(p => Equals(p.DataContext, item)).ToList())
            {
                var group = LogicalTreeHelper.GetParent(panel) as LayoutGroup;
                group?.Items.Remove(panel);
            }
        }

        private void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (var panel in AllItems().OfType<LayoutPanel>().Where(p => p.DataContext != null && p.DataContext != DataContext).ToList())
                {
                    (LogicalTreeHelper.GetParent(panel) as LayoutGroup)?.Items.Remove(panel);
                }

                foreach (var item in (IEnumerable)sender)
                {
                    AddItem(item);
                }

                return;
            }

            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    RemoveItem(item);
                }
            }

            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    AddItem(item);
                }
            }
        }

        private static void OnLayoutRootChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var manager = (DockLayoutManager)d;

            if (e.OldValue != null)
            {
                manager.RemoveLogicalChild(e.OldValue);
            }

            if (e.NewValue != null)
            {
                manager.AddLogicalChild(e.NewValue);
            }
        }

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var manager = (DockLayoutManager)d;
            var oldItems = e.OldValue as IEnumerable;
            var newItems = e.NewValue as IEnumerable;

            if (oldItems != null)
            {
                var oldNotifier = oldItems as INotifyCollectionChanged;

                if (oldNotifier != null)
                {
                    oldNotifier.CollectionChanged -= manager.OnItemsSourceCollectionChanged;
                }

                foreach (var item in oldItems)
                {
                    manager.RemoveItem(item);
                }
            }

            if (newItems != null)
            {
                foreach (var item in newItems)
                {
                    manager.AddItem(item);
                }

                var newNotifier = newItems as INotifyCollectionChanged;

                if (newNotifier != null)
                {
                    newNotifier.CollectionChanged += manager.OnItemsSourceCollectionChanged;
                }
            }
        }
    }
}
