// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Ribbon.RibbonPage. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Markup;

namespace DevExpress.Xpf.Ribbon
{
    /// <summary>A page of a ribbon: its caption and its groups.</summary>
    [ContentProperty("Groups")]
    public class RibbonPage : FrameworkContentElement
    {
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register(nameof(Caption), typeof(object), typeof(RibbonPage));

        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register(nameof(IsSelected), typeof(bool), typeof(RibbonPage), new PropertyMetadata(false, OnIsSelectedChanged));

        public RibbonPage()
        {
            Groups = new RibbonPageGroupCollection();
            LogicalChildHelper.Follow(Groups, AddLogicalChild, RemoveLogicalChild);
        }

        public object Caption
        {
            get { return GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public RibbonPageGroupCollection Groups { get; }

        /// <summary>Whether the page is the selected page of its ribbon; selecting it makes it the ribbon's SelectedPage.</summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var page = (RibbonPage)d;

            if (!(bool)e.NewValue)
            {
                return;
            }

            for (var parent = LogicalTreeHelper.GetParent(page); parent != null; parent = LogicalTreeHelper.GetParent(parent))
            {
                var ribbon = parent as RibbonControl;

                if (ribbon != null)
                {
                    ribbon.SelectedPage = page;
                    break;
                }
            }
        }
    }
}
