// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.BaseColumn. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using DevExpress.Utils;

namespace DevExpress.Xpf.Grid
{
    /// <summary>What columns and bands share: header, place, size, and the band they are in.</summary>
    public abstract class BaseColumn : FrameworkContentElement
    {
        /// <summary>
        /// Holds the header, visibility, place, width and band settings that columns and bands
        /// share, as dependency properties; ActualWidth is worked out from Width and MinWidth only
        /// when Width changes.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(nameof(Header), typeof(object), typeof(BaseColumn));

        public static readonly DependencyProperty VisibleProperty =
            DependencyProperty.Register(nameof(Visible), typeof(bool), typeof(BaseColumn), new PropertyMetadata(true));

        public static readonly DependencyProperty VisibleIndexProperty =
            DependencyProperty.Register(nameof(VisibleIndex), typeof(int), typeof(BaseColumn), new PropertyMetadata(-1));

        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.Register(nameof(Width), typeof(double), typeof(BaseColumn), new PropertyMetadata(double.NaN, OnWidthChanged));

        public static readonly DependencyProperty MinWidthProperty =
            DependencyProperty.Register(nameof(MinWidth), typeof(double), typeof(BaseColumn), new PropertyMetadata(0d));

        public static readonly DependencyProperty FixedWidthProperty =
            DependencyProperty.Register(nameof(FixedWidth), typeof(bool), typeof(BaseColumn));

        public static readonly DependencyProperty FixedProperty =
            DependencyProperty.Register(nameof(Fixed), typeof(FixedStyle), typeof(BaseColumn), new PropertyMetadata(FixedStyle.None));

        public static readonly DependencyProperty AllowMovingProperty =
            DependencyProperty.Register(nameof(AllowMoving), typeof(DefaultBoolean), typeof(BaseColumn), new PropertyMetadata(DefaultBoolean.Default));

        public static readonly DependencyProperty AllowResizingProperty =
            DependencyProperty.Register(nameof(AllowResizing), typeof(DefaultBoolean), typeof(BaseColumn), new PropertyMetadata(DefaultBoolean.Default));

        private static readonly DependencyPropertyKey ParentBandPropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(ParentBand), typeof(BandBase), typeof(BaseColumn), new PropertyMetadata(null));

        /// <summary>The band the column or band is in (null when it is directly in the control).</summary>
        public static readonly DependencyProperty ParentBandProperty = ParentBandPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey ActualWidthPropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(ActualWidth), typeof(double), typeof(BaseColumn), new PropertyMetadata(double.NaN));

        /// <summary>The width the column has (its Width, kept at least MinWidth).</summary>
        public static readonly DependencyProperty ActualWidthProperty = ActualWidthPropertyKey.DependencyProperty;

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

        public BandBase ParentBand
        {
            get { return (BandBase)GetValue(ParentBandProperty); }
            internal set { SetValue(ParentBandPropertyKey, value); }
        }

        public double ActualWidth
        {
            get { return (double)GetValue(ActualWidthProperty); }
        }

        /// <summary>
        /// In this stub ActualWidth is only Width raised to MinWidth at the moment Width changes:
        /// Width 50 with MinWidth 80 gives 80, NaN stays NaN, and a later change to MinWidth leaves
        /// it as it was. In DevExpress the view's layout works out ActualWidth.
        /// </summary>
        private static void OnWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var column = (BaseColumn)d;
            var width = (double)e.NewValue;
            column.SetValue(ActualWidthPropertyKey, double.IsNaN(width) ? width : System.Math.Max(width, column.MinWidth));
        }
    }
}
