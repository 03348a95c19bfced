// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Ribbon.ApplicationMenu. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using DevExpress.Xpf.Bars;

namespace DevExpress.Xpf.Ribbon
{
    /// <summary>The menu of the application button, with its right and bottom panes.</summary>
    public class ApplicationMenu : PopupMenu
    {
        /// <summary>
        /// Only stored here: nothing shows RightPane or BottomPane, whatever ShowRightPane holds.
        /// DevExpress's ApplicationMenu shows the right pane beside its items when ShowRightPane is
        /// true.
        /// </summary>
        public static readonly DependencyProperty ShowRightPaneProperty =
            DependencyProperty.Register(nameof(ShowRightPane), typeof(bool), typeof(ApplicationMenu));

        public static readonly DependencyProperty RightPaneWidthProperty =
            DependencyProperty.Register(nameof(RightPaneWidth), typeof(double), typeof(ApplicationMenu), new PropertyMetadata(double.NaN));

        public static readonly DependencyProperty RightPaneProperty =
            DependencyProperty.Register(nameof(RightPane), typeof(UIElement), typeof(ApplicationMenu));

        public static readonly DependencyProperty BottomPaneProperty =
            DependencyProperty.Register(nameof(BottomPane), typeof(UIElement), typeof(ApplicationMenu));

        public bool ShowRightPane
        {
            get { return (bool)GetValue(ShowRightPaneProperty); }
            set { SetValue(ShowRightPaneProperty, value); }
        }

        public double RightPaneWidth
        {
            get { return (double)GetValue(RightPaneWidthProperty); }
            set { SetValue(RightPaneWidthProperty, value); }
        }

        public UIElement RightPane
        {
            get { return (UIElement)GetValue(RightPaneProperty); }
            set { SetValue(RightPaneProperty, value); }
        }

        public UIElement BottomPane
        {
            get { return (UIElement)GetValue(BottomPaneProperty); }
            set { SetValue(BottomPaneProperty, value); }
        }
    }
}
