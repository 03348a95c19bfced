// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.LayoutControl.LayoutItem. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.LayoutControl
{
    /// <summary>A labelled element of a layout: the label settings and the content.</summary>
    public class LayoutItem : ContentControl
    {
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register(nameof(Label), typeof(object), typeof(LayoutItem));

        public static readonly DependencyProperty LabelPositionProperty =
            DependencyProperty.Register(nameof(LabelPosition), typeof(LayoutItemLabelPosition), typeof(LayoutItem), new PropertyMetadata(LayoutItemLabelPosition.Left));

        public static readonly DependencyProperty LabelHorizontalAlignmentProperty =
            DependencyProperty.Register(nameof(LabelHorizontalAlignment), typeof(HorizontalAlignment), typeof(LayoutItem), new PropertyMetadata(HorizontalAlignment.Left));

        public static readonly DependencyProperty LabelVerticalAlignmentProperty =
            DependencyProperty.Register(nameof(LabelVerticalAlignment), typeof(VerticalAlignment), typeof(LayoutItem), new PropertyMetadata(VerticalAlignment.Center));

        /// <summary>
        /// Only stored here: the Label is never changed and no colon is shown. DevExpress's
        /// LayoutItem appends a colon to the label it displays when this is true.
        /// </summary>
        public static readonly DependencyProperty AddColonToLabelProperty =
            DependencyProperty.Register(nameof(AddColonToLabel), typeof(bool), typeof(LayoutItem));

        public static readonly DependencyProperty ElementSpaceProperty =
            DependencyProperty.Register(nameof(ElementSpace), typeof(double), typeof(LayoutItem), new PropertyMetadata(6d));

        public static readonly DependencyProperty IsRequiredProperty =
            DependencyProperty.Register(nameof(IsRequired), typeof(bool), typeof(LayoutItem));

        public object Label
        {
            get { return GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public LayoutItemLabelPosition LabelPosition
        {
            get { return (LayoutItemLabelPosition)GetValue(LabelPositionProperty); }
            set { SetValue(LabelPositionProperty, value); }
        }

        public HorizontalAlignment LabelHorizontalAlignment
        {
            get { return (HorizontalAlignment)GetValue(LabelHorizontalAlignmentProperty); }
            set { SetValue(LabelHorizontalAlignmentProperty, value); }
        }

        public VerticalAlignment LabelVerticalAlignment
        {
            get { return (VerticalAlignment)GetValue(LabelVerticalAlignmentProperty); }
            set { SetValue(LabelVerticalAlignmentProperty, value); }
        }

        public bool AddColonToLabel
        {
            get { return (bool)GetValue(AddColonToLabelProperty); }
            set { SetValue(AddColonToLabelProperty, value); }
        }

        public double ElementSpace
        {
            get { return (double)GetValue(ElementSpaceProperty); }
            set { SetValue(ElementSpaceProperty, value); }
        }

        public bool IsRequired
        {
            get { return (bool)GetValue(IsRequiredProperty); }
            set { SetValue(IsRequiredProperty, value); }
        }
    }
}
