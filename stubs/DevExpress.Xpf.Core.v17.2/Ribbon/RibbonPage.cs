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
    }
}
