// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.PopupImageEdit. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Editors
{
    /// <summary>An image editor with a popup: the edit value is the image.</summary>
    public class PopupImageEdit : PopupBaseEdit
    {
    }
}
