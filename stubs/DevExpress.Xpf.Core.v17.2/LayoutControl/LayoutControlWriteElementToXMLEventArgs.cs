// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.LayoutControl.LayoutControlWriteElementToXMLEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using System.Windows;
using System.Xml;

namespace DevExpress.Xpf.LayoutControl
{
    /// <summary>An element that <see cref="LayoutControl.WriteToXML"/> writes; the writer is inside its XML element, so attributes can be added.</summary>
    public class LayoutControlWriteElementToXMLEventArgs : EventArgs
    {
        public LayoutControlWriteElementToXMLEventArgs(FrameworkElement element, XmlWriter xml)
        {
            Element = element;
            Xml = xml;
        }

        public FrameworkElement Element { get; }

        public XmlWriter Xml { get; }
    }
}
