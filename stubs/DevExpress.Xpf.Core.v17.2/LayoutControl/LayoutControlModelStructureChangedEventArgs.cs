// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.LayoutControl.LayoutControlModelStructureChangedEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using System.Windows;
using System.Xml;

namespace DevExpress.Xpf.LayoutControl
{
    /// <summary>Tells that elements were added to or removed from the layout while it is customized.</summary>
    public class LayoutControlModelStructureChangedEventArgs : LayoutControlModelChangedEventArgs
    {
    }
}
