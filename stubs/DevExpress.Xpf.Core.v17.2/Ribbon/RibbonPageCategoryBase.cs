// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Ribbon.RibbonPageCategoryBase. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Markup;

namespace DevExpress.Xpf.Ribbon
{
    /// <summary>A category of ribbon pages.</summary>
    [ContentProperty("Pages")]
    public abstract class RibbonPageCategoryBase : FrameworkContentElement
    {
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register(nameof(Caption), typeof(object), typeof(RibbonPageCategoryBase));

        protected RibbonPageCategoryBase()
        {
            Pages = new RibbonPageCollection();
            LogicalChildHelper.Follow(Pages, AddLogicalChild, RemoveLogicalChild);
        }

        public object Caption
        {
            get { return GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public RibbonPageCollection Pages { get; }
    }
}
