// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.LayoutControl.LayoutGroup. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.LayoutControl
{
    /// <summary>
    /// A group of a layout: a box, tabs or a plain group of its children. Its tab selection and
    /// collapse state are kept and reported; it draws no box or tab headers of its own.
    /// </summary>
    public class LayoutGroup : LayoutControlBase
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(nameof(Header), typeof(object), typeof(LayoutGroup));

        public static readonly DependencyProperty HeaderTemplateProperty =
            DependencyProperty.Register(nameof(HeaderTemplate), typeof(DataTemplate), typeof(LayoutGroup));

        public static readonly DependencyProperty ViewProperty =
            DependencyProperty.Register(nameof(View), typeof(LayoutGroupView), typeof(LayoutGroup), new PropertyMetadata(LayoutGroupView.Group));

        public static readonly DependencyProperty IsCollapsibleProperty =
            DependencyProperty.Register(nameof(IsCollapsible), typeof(bool), typeof(LayoutGroup));

        /// <summary>
        /// Only stored here: a collapsed group keeps its children as they are, and the change just
        /// raises Collapsed or Expanded. In DevExpress, a collapsed group hides its content and
        /// leaves its header shown.
        /// </summary>
        public static readonly DependencyProperty IsCollapsedProperty =
            DependencyProperty.Register(nameof(IsCollapsed), typeof(bool), typeof(LayoutGroup), new PropertyMetadata(false, OnIsCollapsedChanged));

        public static readonly DependencyProperty ItemLabelsAlignmentProperty =
            DependencyProperty.Register(nameof(ItemLabelsAlignment), typeof(LayoutItemLabelsAlignment), typeof(LayoutGroup), new PropertyMetadata(LayoutItemLabelsAlignment.Default));

        public static readonly DependencyProperty SelectedTabIndexProperty =
            DependencyProperty.Register(nameof(SelectedTabIndex), typeof(int), typeof(LayoutGroup), new PropertyMetadata(0, OnSelectedTabIndexChanged));

        public static readonly DependencyProperty MeasureSelectedTabChildOnlyProperty =
            DependencyProperty.Register(nameof(MeasureSelectedTabChildOnly), typeof(bool), typeof(LayoutGroup));

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

        public LayoutGroupView View
        {
            get { return (LayoutGroupView)GetValue(ViewProperty); }
            set { SetValue(ViewProperty, value); }
        }

        public bool IsCollapsible
        {
            get { return (bool)GetValue(IsCollapsibleProperty); }
            set { SetValue(IsCollapsibleProperty, value); }
        }

        public bool IsCollapsed
        {
            get { return (bool)GetValue(IsCollapsedProperty); }
            set { SetValue(IsCollapsedProperty, value); }
        }

        public LayoutItemLabelsAlignment ItemLabelsAlignment
        {
            get { return (LayoutItemLabelsAlignment)GetValue(ItemLabelsAlignmentProperty); }
            set { SetValue(ItemLabelsAlignmentProperty, value); }
        }

        public int SelectedTabIndex
        {
            get { return (int)GetValue(SelectedTabIndexProperty); }
            set { SetValue(SelectedTabIndexProperty, value); }
        }

        public bool MeasureSelectedTabChildOnly
        {
            get { return (bool)GetValue(MeasureSelectedTabChildOnlyProperty); }
            set { SetValue(MeasureSelectedTabChildOnlyProperty, value); }
        }

        /// <summary>The child shown as the selected tab.</summary>
        public FrameworkElement SelectedTabChild
        {
            get
            {
                var index = SelectedTabIndex;
                return index >= 0 && index < Children.Count ? Children[index] as FrameworkElement : null;
            }
        }

        public event EventHandler<ValueChangedEventArgs<FrameworkElement>> SelectedTabChildChanged;

        public event EventHandler Expanded;

        public event EventHandler Collapsed;

        public void SelectTab(FrameworkElement child)
        {
            var index = Children.IndexOf(child);

            if (index >= 0)
            {
                SelectedTabIndex = index;
            }
        }

        /// <summary>A change of the children is a change of the layout: the root layout control is told.</summary>
        protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
        {
            base.OnVisualChildrenChanged(visualAdded, visualRemoved);

            for (DependencyObject element = this; element != null; element = (element as FrameworkElement)?.Parent)
            {
                var layoutControl = element as LayoutControl;

                if (layoutControl != null)
                {
                    layoutControl.OnLayoutChanged();
                    break;
                }
            }
        }

        private static void OnSelectedTabIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var group = (LayoutGroup)d;
            var oldIndex = (int)e.OldValue;
            var oldChild = oldIndex >= 0 && oldIndex < group.Children.Count ? group.Children[oldIndex] as FrameworkElement : null;
            group.SelectedTabChildChanged?.Invoke(group, new ValueChangedEventArgs<FrameworkElement>(oldChild, group.SelectedTabChild));
        }

        private static void OnIsCollapsedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var group = (LayoutGroup)d;

            if ((bool)e.NewValue)
            {
                group.Collapsed?.Invoke(group, EventArgs.Empty);
            }
            else
            {
                group.Expanded?.Invoke(group, EventArgs.Empty);
            }
        }
    }
}
