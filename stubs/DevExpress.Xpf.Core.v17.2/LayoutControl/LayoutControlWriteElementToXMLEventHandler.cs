// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.LayoutControl.LayoutControlWriteElementToXMLEventHandler. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using System.Collections.Generic;
using System.Windows;

namespace DevExpress.Xpf.LayoutControl
{
    public delegate void LayoutControlWriteElementToXMLEventHandler(object sender, LayoutControlWriteElementToXMLEventArgs e);
}
