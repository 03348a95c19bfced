// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.BandBase. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Markup;
using DevExpress.Utils;

namespace DevExpress.Xpf.Grid
{
    /// <summary>A band: a header over columns and nested bands.</summary>
    [ContentProperty("Columns")]
    public abstract class BandBase : FrameworkContentElement
    {
        public static readonly DependencyProperty GridRowProperty =
            DependencyProperty.RegisterAttached("GridRow", typeof(int), typeof(BandBase), new PropertyMetadata(0));

        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(nameof(Header), typeof(object), typeof(BandBase));

        public static readonly DependencyProperty VisibleProperty =
            DependencyProperty.Register(nameof(Visible), typeof(bool), typeof(BandBase), new PropertyMetadata(true));

        public static readonly DependencyProperty VisibleIndexProperty =
            DependencyProperty.Register(nameof(VisibleIndex), typeof(int), typeof(BandBase), new PropertyMetadata(-1));

        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.Register(nameof(Width), typeof(double), typeof(BandBase), new PropertyMetadata(double.NaN));

        public static readonly DependencyProperty MinWidthProperty =
            DependencyProperty.Register(nameof(MinWidth), typeof(double), typeof(BandBase), new PropertyMetadata(0d));

        public static readonly DependencyProperty FixedWidthProperty =
            DependencyProperty.Register(nameof(FixedWidth), typeof(bool), typeof(BandBase));

        public static readonly DependencyProperty FixedProperty =
            DependencyProperty.Register(nameof(Fixed), typeof(FixedStyle), typeof(BandBase), new PropertyMetadata(FixedStyle.None));

        public static readonly DependencyProperty AllowMovingProperty =
            DependencyProperty.Register(nameof(AllowMoving), typeof(DefaultBoolean), typeof(BandBase), new PropertyMetadata(DefaultBoolean.Default));

        public static readonly DependencyProperty AllowResizingProperty =
            DependencyProperty.Register(nameof(AllowResizing), typeof(DefaultBoolean), typeof(BandBase), new PropertyMetadata(DefaultBoolean.Default));

        public static int GetGridRow(DependencyObject element)
        {
            return (int)element.GetValue(GridRowProperty);
        }

        public static void SetGridRow(DependencyObject element, int value)
        {
            element.SetValue(GridRowProperty, value);
        }

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public bool Visible
        {
            get { return (bool)GetValue(VisibleProperty); }
            set { SetValue(VisibleProperty, value); }
        }

        public int VisibleIndex
        {
            get { return (int)GetValue(VisibleIndexProperty); }
            set { SetValue(VisibleIndexProperty, value); }
        }

        public double Width
        {
            get { return (double)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        public double MinWidth
        {
            get { return (double)GetValue(MinWidthProperty); }
            set { SetValue(MinWidthProperty, value); }
        }

        public bool FixedWidth
        {
            get { return (bool)GetValue(FixedWidthProperty); }
            set { SetValue(FixedWidthProperty, value); }
        }

        public FixedStyle Fixed
        {
            get { return (FixedStyle)GetValue(FixedProperty); }
            set { SetValue(FixedProperty, value); }
        }

        public DefaultBoolean AllowMoving
        {
            get { return (DefaultBoolean)GetValue(AllowMovingProperty); }
            set { SetValue(AllowMovingProperty, value); }
        }

        public DefaultBoolean AllowResizing
        {
            get { return (DefaultBoolean)GetValue(AllowResizingProperty); }
            set { SetValue(AllowResizingProperty, value); }
        }
    }
}
