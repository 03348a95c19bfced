/*
 * Converts between dependency property values and XAML text: the first extension serializes a
 * property's current value into a compact XAML string, and the second parses such a string back
 * into an object.
 */
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Markup;
using System.Xml.Linq;
using System.Xml;
using Dalritor.Core.Extensions;

namespace Dalritor.Wpf.Controls.Extensions
{
    public static class XamlStringExtension
    {
        /// <summary>
        /// Returns null when the property has no value; otherwise the value serialized as XAML.
        /// </summary>
        public static string WriteXamlStringValue(this FrameworkElement element, DependencyProperty property)
        {
            var valueObject = element.GetValue(property);
            if (valueObject == null)
            {
                return null;
            }

            var stringBuilder = new StringBuilder();

            // Omitting the XML declaration and indentation yields a single-line fragment that can
            // be stored and later passed to ReadObjectFromXamlString.
            var settings = new XmlWriterSettings()
            {
                OmitXmlDeclaration = true,
                NamespaceHandling = NamespaceHandling.OmitDuplicates,
                Indent = false
            };

            using (var xmlWriter = XmlWriter.Create(stringBuilder, settings))
            {
                // Expression mode writes bindings and other markup extensions as expressions
                // instead of evaluating them to their current values.
                var designMag = new XamlDesignerSerializationManager(xmlWriter)
                {
                    XamlWriterMode = XamlWriterMode.Expression
                };
                XamlWriter.Save(valueObject, designMag);
            }
            
            // The builder is read only after the using block, so the writer has been disposed and
            // has flushed all output into it.
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Null, empty or whitespace input returns null instead of throwing.
        /// </summary>
        public static object ReadObjectFromXamlString(this string xamlString)
        {
            if (xamlString.IsNullOrWhiteSpace())
            {
                return null;
            }

            object value;

            // DTD content is ignored, and character checking and validation are turned off, so the
            // reader accepts input leniently.
            var xmlReaderSettings = new XmlReaderSettings()
            {
                CheckCharacters = false,
                DtdProcessing = DtdProcessing.Ignore,
                ValidationFlags = System.Xml.Schema.XmlSchemaValidationFlags.None,
                ValidationType = ValidationType.None
            };
            
            using (var stringReader = new StringReader(xamlString))
            using (var xmlReader = XmlReader.Create(stringReader, xmlReaderSettings))                
            {
                // Malformed XAML throws from here; nothing in this method catches it.
                value = XamlReader.Load(xmlReader);
            }

            return value;
        }
    }
}
