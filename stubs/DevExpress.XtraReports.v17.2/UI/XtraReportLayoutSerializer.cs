// Part of the stand-in for DevExpress.XtraReports (DevExpress 17.2, not served here):
// writes a report's layout as XML and reads it back. Every object is written with its type and
// with its properties marked [XtraSerializableProperty], so derived parameters and controls keep
// their own marked properties. A data source is not written, only noted (DataSource="#Ref-0")
// on the element whose data source was set; the caller binds the data again after loading.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using DevExpress.Utils.Serializing;
using DevExpress.XtraReports.Parameters;

namespace DevExpress.XtraReports.UI
{
    internal static class XtraReportLayoutSerializer
    {
        private const string RootName = "XtraReportsLayoutSerializer";
        /// <summary>
        /// Every item element here is named Item, and Items reads only elements of that name, while
        /// DevExpress layouts number them Item1, Item2 and so on.
        /// </summary>
        private const string ItemName = "Item";
        /// <summary>
        /// An object's type is written as a .NET type name in this attribute, while DevExpress
        /// writes a control's type in a ControlType attribute.
        /// </summary>
        private const string TypeAttribute = "ObjectType";
        private const string DataSourceAttribute = "DataSource";
        /// <summary>
        /// This one fixed marker stands for any data source, while DevExpress gives each written
        /// object its own Ref number and stores data sources in a ComponentStorage section.
        /// </summary>
        private const string DataSourceReference = "#Ref-0";
        private const string ValueTypeSuffix = ".Type";

        public static void Save(XtraReport report, Stream stream)
        {
            // The root gets no SerializerVersion attribute, which DevExpress writes on the root of
            // its layouts.
            var root = new XElement(RootName,
                Attribute("Name", report.Name),
                Attribute("DisplayName", report.DisplayName),
                Attribute("DataMember", report.DataMember),
                Attribute("PaperKind", report.PaperKind.ToString()),
                Attribute("ReportUnit", report.ReportUnit.ToString()),
                report.DataSource != null ? new XAttribute(DataSourceAttribute, DataSourceReference) : null,
                new XElement("Bands", report.Bands.Select(WriteControl)),
                new XElement("Parameters", report.Parameters.Select(parameter => WriteObject(parameter))),
                new XElement("CalculatedFields", report.CalculatedFields.Select(field => WriteObject(field, field.DataSource))),
                new XElement("FormattingRuleSheet", report.FormattingRuleSheet.Select(rule => WriteObject(rule, rule.DataSource))));
            new XDocument(root).Save(stream);
        }

        public static void Load(XtraReport report, Stream stream)
        {
            XElement root = XDocument.Load(stream).Root;
            if (root == null || root.Name != RootName)
                throw new InvalidDataException("The stream does not hold a report layout.");
            report.Name = (string)root.Attribute("Name");
            report.DisplayName = (string)root.Attribute("DisplayName");
            report.DataMember = (string)root.Attribute("DataMember");
            if (root.Attribute("PaperKind") != null)
                report.PaperKind = (System.Drawing.Printing.PaperKind)Enum.Parse(typeof(System.Drawing.Printing.PaperKind), (string)root.Attribute("PaperKind"));
            if (root.Attribute("ReportUnit") != null)
                report.ReportUnit = (ReportUnit)Enum.Parse(typeof(ReportUnit), (string)root.Attribute("ReportUnit"));
            report.Bands.Clear();
            foreach (XElement item in Items(root, "Bands"))
                report.Bands.Add((Band)ReadControl(item));
            report.Parameters.Clear();
            foreach (XElement item in Items(root, "Parameters"))
                report.Parameters.Add((Parameter)ReadObject(item));
            report.CalculatedFields.Clear();
            foreach (XElement item in Items(root, "CalculatedFields"))
                report.CalculatedFields.Add((CalculatedField)ReadObject(item));
            report.FormattingRuleSheet.Clear();
            foreach (XElement item in Items(root, "FormattingRuleSheet"))
                report.FormattingRuleSheet.Add((FormattingRule)ReadObject(item));
        }

        private static XElement WriteControl(XRControl control)
        {
            XElement element = WriteObject(control);
            element.Add(new XElement("Controls", control.Controls.Select(WriteControl)));
            element.Add(new XElement("DataBindings", control.DataBindings.Select(binding => WriteObject(binding))));
            return element;
        }

        private static XRControl ReadControl(XElement element)
        {
            var control = (XRControl)ReadObject(element);
            foreach (XElement item in Items(element, "Controls"))
                control.Controls.Add(ReadControl(item));
            foreach (XElement item in Items(element, "DataBindings"))
                control.DataBindings.Add((XRBinding)ReadObject(item));
            return control;
        }

        private static XElement WriteObject(object value, object dataSource = null)
        {
            var element = new XElement(ItemName, new XAttribute(TypeAttribute, GetTypeName(value.GetType())));
            foreach (PropertyInfo property in GetSerializableProperties(value.GetType()))
            {
                object propertyValue = property.GetValue(value);
                if (propertyValue == null)
                    continue;
                element.Add(new XAttribute(property.Name, ToText(propertyValue)));
                if (property.PropertyType == typeof(object))
                    element.Add(new XAttribute(property.Name + ValueTypeSuffix, GetTypeName(propertyValue.GetType())));
            }
            if (dataSource != null)
                element.Add(new XAttribute(DataSourceAttribute, DataSourceReference));
            return element;
        }

        private static object ReadObject(XElement element)
        {
            Type type = FindType((string)element.Attribute(TypeAttribute));
            object value = Activator.CreateInstance(type);
            foreach (PropertyInfo property in GetSerializableProperties(type))
            {
                XAttribute attribute = element.Attribute(property.Name);
                if (attribute == null)
                    continue;
                Type valueType = property.PropertyType;
                if (valueType == typeof(object))
                {
                    XAttribute valueTypeAttribute = element.Attribute(property.Name + ValueTypeSuffix);
                    valueType = valueTypeAttribute == null ? typeof(string) : FindType(valueTypeAttribute.Value);
                }
                property.SetValue(value, FromText(attribute.Value, valueType));
            }
            return value;
        }

        private static IEnumerable<PropertyInfo> GetSerializableProperties(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(property => property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0
                                   && property.IsDefined(typeof(XtraSerializablePropertyAttribute), true));
        }

        private static IEnumerable<XElement> Items(XElement parent, string collectionName)
        {
            XElement collection = parent.Element(collectionName);
            return collection == null ? Enumerable.Empty<XElement>() : collection.Elements(ItemName);
        }

        private static string ToText(object value)
        {
            if (value is Type type)
                return GetTypeName(type);
            TypeConverter converter = TypeDescriptor.GetConverter(value.GetType());
            return converter.ConvertToInvariantString(value);
        }

        private static object FromText(string text, Type type)
        {
            if (type == typeof(Type))
                return FindType(text);
            return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
        }

        private static string GetTypeName(Type type)
        {
            return type.Assembly == typeof(object).Assembly ? type.FullName : type.AssemblyQualifiedName;
        }

        private static Type FindType(string typeName)
        {
            Type type = Type.GetType(typeName, false);
            if (type == null)
            {
                // A type saved by an assembly of another version is looked for by its full name
                // among the loaded assemblies.
                string fullName = typeName.Split(',')[0];
                type = AppDomain.CurrentDomain.GetAssemblies()
                    .Select(assembly => assembly.GetType(fullName, false))
                    .FirstOrDefault(found => found != null);
            }
            if (type == null)
                throw new InvalidDataException("The report layout names the unknown type '" + typeName + "'.");
            return type;
        }

        private static XAttribute Attribute(string name, string value)
        {
            return value == null ? null : new XAttribute(name, value);
        }
    }
}
