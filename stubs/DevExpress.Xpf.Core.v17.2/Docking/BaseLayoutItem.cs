// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Docking.BaseLayoutItem. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DevExpress.Xpf.Docking
{
    /// <summary>An item of a dock layout: a panel or a group. It keeps its caption and state; it draws nothing of its own.</summary>
    public abstract class BaseLayoutItem : ContentControl
    {
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register(nameof(Caption), typeof(object), typeof(BaseLayoutItem));

        public static readonly DependencyProperty CaptionImageProperty =
            DependencyProperty.Register(nameof(CaptionImage), typeof(ImageSource), typeof(BaseLayoutItem));

        public static readonly DependencyProperty AllowCloseProperty =
            DependencyProperty.Register(nameof(AllowClose), typeof(bool), typeof(BaseLayoutItem), new PropertyMetadata(true));

        public static readonly DependencyProperty AllowFloatProperty =
            DependencyProperty.Register(nameof(AllowFloat), typeof(bool), typeof(BaseLayoutItem), new PropertyMetadata(true));

        public static readonly DependencyProperty CloseCommandProperty =
            DependencyProperty.Register(nameof(CloseCommand), typeof(ICommand), typeof(BaseLayoutItem));

        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register(nameof(IsActive), typeof(bool), typeof(BaseLayoutItem),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty ItemWidthProperty =
            DependencyProperty.Register(nameof(ItemWidth), typeof(GridLength), typeof(BaseLayoutItem), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));

        public static readonly DependencyProperty ItemHeightProperty =
            DependencyProperty.Register(nameof(ItemHeight), typeof(GridLength), typeof(BaseLayoutItem), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));

        public object Caption
        {
            get { return GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public ImageSource CaptionImage
        {
            get { return (ImageSource)GetValue(CaptionImageProperty); }
            set { SetValue(CaptionImageProperty, value); }
        }

        /// <summary>
        /// Nothing in this stub reads AllowClose or AllowFloat, so setting them changes nothing
        /// here; in DevExpress they decide whether the user can close or float the item.
        /// </summary>
        public bool AllowClose
        {
            get { return (bool)GetValue(AllowCloseProperty); }
            set { SetValue(AllowCloseProperty, value); }
        }

        public bool AllowFloat
        {
            get { return (bool)GetValue(AllowFloatProperty); }
            set { SetValue(AllowFloatProperty, value); }
        }

        public ICommand CloseCommand
        {
            get { return (ICommand)GetValue(CloseCommandProperty); }
            set { SetValue(CloseCommandProperty, value); }
        }

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        public GridLength ItemWidth
        {
            get { return (GridLength)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        public GridLength ItemHeight
        {
            get { return (GridLength)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }
    }
}
