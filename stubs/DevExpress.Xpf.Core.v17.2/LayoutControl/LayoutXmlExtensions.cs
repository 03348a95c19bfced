// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.LayoutControl.LayoutXmlExtensions. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using System.Globalization;
using System.ComponentModel;
using System.Windows;
using System.Xml;

namespace DevExpress.Xpf.LayoutControl
{
    /// <summary>Writes and reads single dependency property values as XML attributes (invariant culture).</summary>
    public static class LayoutXmlExtensions
    {
        public static void WritePropertyToXML(this DependencyObject element, XmlWriter xml, DependencyProperty property, string propertyName)
        {
            var value = element.GetValue(property);
            var converter = TypeDescriptor.GetConverter(property.PropertyType);
            var text = value == null ? string.Empty : converter.ConvertToInvariantString(value);
            xml.WriteAttributeString(propertyName, text);
        }

        public static void ReadPropertyFromXML(this DependencyObject element, XmlReader xml, DependencyProperty property, string propertyName, Type propertyType)
        {
            var text = xml.GetAttribute(propertyName);

            if (text == null)
            {
                return;
            }

            var converter = TypeDescriptor.GetConverter(propertyType);
            element.SetValue(property, converter.ConvertFromInvariantString(text));
        }
    }
}
