// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.PopupCalcEdit. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Editors
{
    /// <summary>A calculator editor with a popup: the edit value is the number.</summary>
    public class PopupCalcEdit : PopupBaseEdit
    {
    }
}
