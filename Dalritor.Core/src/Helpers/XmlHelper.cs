/*
 * Turns an object into XML text with XmlSerializer and back, and parses XML text into an
 * XDocument. Writing builds the serializer from the value's runtime type and reading from the
 * given type, so text is read back by passing the type it was written for.
 */
using System;
using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Dalritor.Core.Helpers
{
    /// <summary>
    /// XML-сериализация объектов в строку и обратно
    /// </summary>
    public static class XmlHelper
    {
        public static string SerializeToString(this object value)
        {
            // A null value gives null rather than an XML document.
            if (value == null)
            {
                return null;
            }
            var serializer = new XmlSerializer(value.GetType());
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, value);
                return writer.ToString();
            }
        }

        public static object DeserializeFromString(this string xml, Type type)
        {
            var serializer = new XmlSerializer(type);
            using (var reader = new StringReader(xml))
            {
                return serializer.Deserialize(reader);
            }
        }

        public static XDocument ParseFromString(string xml)
        {
            return XDocument.Parse(xml);
        }
    }
}
