// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.LayoutControl.LayoutControlReadElementFromXMLEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using System.Windows;
using System.Xml;

namespace DevExpress.Xpf.LayoutControl
{
    /// <summary>An element that <see cref="LayoutControl.ReadFromXML"/> has made or placed, with the reader at its XML element.</summary>
    public class LayoutControlReadElementFromXMLEventArgs : EventArgs
    {
        public LayoutControlReadElementFromXMLEventArgs(FrameworkElement element, XmlReader xml)
        {
            Element = element;
            Xml = xml;
        }

        public FrameworkElement Element { get; }

        public XmlReader Xml { get; }
    }
}
