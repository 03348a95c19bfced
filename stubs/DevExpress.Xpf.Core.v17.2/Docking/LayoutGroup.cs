// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Docking.LayoutGroup. It draws nothing of its own;
// only the members that the parts call are here.

using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.Docking
{
    /// <summary>A group of a dock layout: its items, laid out in a row or a column, and the selected one.</summary>
    [ContentProperty("Items")]
    public class LayoutGroup : BaseLayoutItem
    {
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register(nameof(Orientation), typeof(Orientation), typeof(LayoutGroup), new PropertyMetadata(Orientation.Horizontal));

        public static readonly DependencyProperty SelectedTabIndexProperty =
            DependencyProperty.Register(nameof(SelectedTabIndex), typeof(int), typeof(LayoutGroup), new PropertyMetadata(0));

        public LayoutGroup()
        {
            Items = new BaseLayoutItemCollection();
            Items.CollectionChanged += (sender, e) =>
            {
                if (e.OldItems != null)
                {
                    foreach (var item in e.OldItems)
                    {
                        RemoveLogicalChild(item);
                    }
                }

                if (e.NewItems != null)
                {
                    foreach (var item in e.NewItems)
                    {
                        AddLogicalChild(item);
                    }
                }
            };
        }

        public BaseLayoutItemCollection Items { get; }

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public int SelectedTabIndex
        {
            get { return (int)GetValue(SelectedTabIndexProperty); }
            set { SetValue(SelectedTabIndexProperty, value); }
        }

        /// <summary>The item at SelectedTabIndex.</summary>
        public BaseLayoutItem SelectedItem
        {
            get { return SelectedTabIndex >= 0 && SelectedTabIndex < Items.Count ? Items[SelectedTabIndex] : null; }
        }
    }
}
