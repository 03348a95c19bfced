// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Ribbon.RibbonControl. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Xpf.Bars;

namespace DevExpress.Xpf.Ribbon
{
    /// <summary>
    /// A ribbon: it holds its page categories, tool bar items and application menu, and keeps the
    /// selected page. It draws nothing.
    /// </summary>
    [ContentProperty("Categories")]
    public class RibbonControl : Control
    {
        public static readonly DependencyProperty SelectedPageProperty =
            DependencyProperty.Register(nameof(SelectedPage), typeof(RibbonPage), typeof(RibbonControl), new PropertyMetadata(null, OnSelectedPageChanged));

        public static readonly DependencyProperty RibbonStyleProperty =
            DependencyProperty.Register(nameof(RibbonStyle), typeof(RibbonStyle), typeof(RibbonControl), new PropertyMetadata(RibbonStyle.Office2007));

        public static readonly DependencyProperty ShowApplicationButtonProperty =
            DependencyProperty.Register(nameof(ShowApplicationButton), typeof(bool), typeof(RibbonControl), new PropertyMetadata(true));

        public static readonly DependencyProperty ToolbarShowModeProperty =
            DependencyProperty.Register(nameof(ToolbarShowMode), typeof(RibbonQuickAccessToolbarShowMode), typeof(RibbonControl), new PropertyMetadata(RibbonQuickAccessToolbarShowMode.Default));

        public static readonly DependencyProperty ApplicationMenuProperty =
            DependencyProperty.Register(nameof(ApplicationMenu), typeof(object), typeof(RibbonControl));

        public RibbonControl()
        {
            Categories = new RibbonPageCategoryCollection();
            ToolbarItems = new CommonBarItemCollection();
            LogicalChildHelper.Follow(Categories, AddLogicalChild, RemoveLogicalChild);
            LogicalChildHelper.Follow(ToolbarItems, AddLogicalChild, RemoveLogicalChild);
        }

        public RibbonPageCategoryCollection Categories { get; }

        public CommonBarItemCollection ToolbarItems { get; }

        public RibbonPage SelectedPage
        {
            get { return (RibbonPage)GetValue(SelectedPageProperty); }
            set { SetValue(SelectedPageProperty, value); }
        }

        public RibbonStyle RibbonStyle
        {
            get { return (RibbonStyle)GetValue(RibbonStyleProperty); }
            set { SetValue(RibbonStyleProperty, value); }
        }

        public bool ShowApplicationButton
        {
            get { return (bool)GetValue(ShowApplicationButtonProperty); }
            set { SetValue(ShowApplicationButtonProperty, value); }
        }

        public RibbonQuickAccessToolbarShowMode ToolbarShowMode
        {
            get { return (RibbonQuickAccessToolbarShowMode)GetValue(ToolbarShowModeProperty); }
            set { SetValue(ToolbarShowModeProperty, value); }
        }

        public object ApplicationMenu
        {
            get { return GetValue(ApplicationMenuProperty); }
            set { SetValue(ApplicationMenuProperty, value); }
        }

        /// <summary>True while another ribbon's items are merged into this one (never, here: nothing merges).</summary>
        public bool IsMerged { get; private set; }

        public event RibbonPropertyChangedEventHandler SelectedPageChanged;

        /// <summary>
        /// Only clears the flag here. In DevExpress, UnMerge also takes a merged ribbon's pages and
        /// items back out of this one; this stub has no Merge, so nothing is ever merged in.
        /// </summary>
        public void UnMerge()
        {
            IsMerged = false;
        }

        private static void OnSelectedPageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ribbon = (RibbonControl)d;
            var oldPage = e.OldValue as RibbonPage;
            var newPage = e.NewValue as RibbonPage;

            if (oldPage != null)
            {
                oldPage.IsSelected = false;
            }

            if (newPage != null)
            {
                newPage.IsSelected = true;
            }

            ribbon.SelectedPageChanged?.Invoke(ribbon, new RibbonPropertyChangedEventArgs(e.OldValue, e.NewValue));
        }
    }
}
