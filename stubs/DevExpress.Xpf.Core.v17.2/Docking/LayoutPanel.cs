// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Docking.LayoutPanel. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Docking
{
    /// <summary>A panel of a dock layout, with its content.</summary>
    public class LayoutPanel : BaseLayoutItem
    {
        public static readonly DependencyProperty AllowDockToDocumentGroupProperty =
            DependencyProperty.Register(nameof(AllowDockToDocumentGroup), typeof(bool), typeof(LayoutPanel), new PropertyMetadata(true));

        public bool AllowDockToDocumentGroup
        {
            get { return (bool)GetValue(AllowDockToDocumentGroupProperty); }
            set { SetValue(AllowDockToDocumentGroupProperty, value); }
        }
    }
}
