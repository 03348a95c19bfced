// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.LayoutControl.GroupBox. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.LayoutControl
{
    /// <summary>A box with a header around its content; the state (normal, minimized) is kept.</summary>
    public class GroupBox : HeaderedContentControl
    {
        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register(nameof(State), typeof(GroupBoxState), typeof(GroupBox), new PropertyMetadata(GroupBoxState.Normal));

        public GroupBoxState State
        {
            get { return (GroupBoxState)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }
    }
}
