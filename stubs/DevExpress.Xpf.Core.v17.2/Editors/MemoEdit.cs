// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.MemoEdit. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using System.Globalization;
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    /// <summary>A multi-line text editor with a popup.</summary>
    public class MemoEdit : PopupBaseEdit
    {
    }
}
