// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.LayoutControl.LayoutControlInitNewElementEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using System.Windows;
using System.Xml;

namespace DevExpress.Xpf.LayoutControl
{
    /// <summary>An element that was made while the layout is customized.</summary>
    public class LayoutControlInitNewElementEventArgs : EventArgs
    {
        public LayoutControlInitNewElementEventArgs(FrameworkElement element)
        {
            Element = element;
        }

        public FrameworkElement Element { get; }
    }
}
