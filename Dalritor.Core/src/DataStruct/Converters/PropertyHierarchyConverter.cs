/*
 * Reads and writes a list of PropertyHierarchyData as XML, with a List root holding Item elements,
 * and shows that list as captions in a property grid. FromString validates the XML, drops items
 * whose property the entity type lacks, and builds each item with the injected expression
 * converter. ToString writes the same attributes back. ConvertTo and ConvertToDisplay only render
 * the stored XML as text, so the TypeConverter side works one way, from stored string to display
 * text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct.Converters
{

    public class PropertyHierarchyConverter : TypeConverter, IPropertyHierarchyConverter
    {

        /// <summary>
        /// Not called here; it is only handed to each PropertyHierarchyData that FromString builds.
        /// </summary>
        readonly IExpressionConverter _expressionConverter;
        public PropertyHierarchyConverter(IExpressionConverter expressionConverter)
        {
            _expressionConverter = expressionConverter;
        }

        /// <summary>
        /// These names are the stored format. ToString writes them and FromString reads them, so
        /// changing one breaks strings already saved.
        /// </summary>
        private const string LIST_NODE = "List";
        private const string ITEM_NODE = "Item";
        private const string PROPERTY_ATTRIBUTE = "Property";
        private const string SORT_ATTRIBUTE = "Sort";
        private const string EMPTY_VALUE_ATTRIBUTE = "EmptyValue";
        private const string SORT_PROPERTY_ATTRIBUTE = "SortProperty";
        private const string ICON_ID_ATTRIBUTE = "IconId";

        /// <summary>
        /// Display text cannot be turned back into XML; editing goes through FromString and
        /// ToString directly.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {

            return destinationType == typeof(string);
        }
        /// <summary>
        /// The stored string comes back unchanged unless the context instance is an IOwnerProvider
        /// whose owner is an EntityType. Captions need that type to resolve properties.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (!(value is string))
                return value;
            if (!(context?.Instance is IOwnerProvider ownerProvider))
                return value;
            if (!(ownerProvider.GetOwner() is EntityType entityType))
                return value;
            return ConvertToDisplay((string)value, entityType);
        }

        /// <summary>
        /// Items come from FromString, so unresolved properties are absent and malformed XML throws
        /// ArgumentException. Example: two items show as "CaptionA, CaptionB", and an empty string
        /// shows as "".
        /// </summary>
        public string ConvertToDisplay(string system, EntityType entityType)
        {
            StringBuilder str = new StringBuilder();
            List<PropertyHierarchyData> data = FromString(entityType, system);
            for (int i = 0; i < data.Count; i++)
            {
                if (str.Length > 0)
                    str.Append(", ");
                str.Append(data[i].DisplayPropertyName);
            }
            return str.ToString();
        }

        public string ToString(List<PropertyHierarchyData> data)
        {
            // An empty list writes string.Empty, which FromString reads back as an empty list.
            if (data == null || data.Count == 0)
            {
                return string.Empty;
            }
            XmlDocument doc = new XmlDocument();
            XmlNode xmlList = doc.AppendChild(doc.CreateElement(LIST_NODE));
            foreach (PropertyHierarchyData pData in data)
            {
                XmlNode xmlItem = xmlList.AppendChild(doc.CreateElement(ITEM_NODE));
                xmlItem.Attributes.Append(doc.CreateAttribute(PROPERTY_ATTRIBUTE));
                xmlItem.Attributes[PROPERTY_ATTRIBUTE].Value = pData.PropertyName;
                xmlItem.Attributes.Append(doc.CreateAttribute(SORT_ATTRIBUTE));
                // Sort is stored as its integer value, which FromString parses and checks with
                // Enum.IsDefined.
                xmlItem.Attributes[SORT_ATTRIBUTE].Value = ((int)pData.Sort).ToString(CultureInfo.InvariantCulture);
                xmlItem.Attributes.Append(doc.CreateAttribute(EMPTY_VALUE_ATTRIBUTE));
                xmlItem.Attributes[EMPTY_VALUE_ATTRIBUTE].Value = pData.EmptyValue;
                xmlItem.Attributes.Append(doc.CreateAttribute(SORT_PROPERTY_ATTRIBUTE));
                xmlItem.Attributes[SORT_PROPERTY_ATTRIBUTE].Value = pData.SortPropertyName;
                xmlItem.Attributes.Append(doc.CreateAttribute(ICON_ID_ATTRIBUTE));
                // A missing icon is written as an empty attribute, which FromString reads back as
                // null.
                xmlItem.Attributes[ICON_ID_ATTRIBUTE].Value = pData.IconId.HasValue ?
                    pData.IconId.ToString() : string.Empty;
            }
            return doc.OuterXml;
        }

        public List<PropertyHierarchyData> FromString(EntityType entityType, string str)
        {
            // This check runs before the empty-string shortcut, so a null type throws even for
            // empty input.
            if (entityType == null)
            {
                throw new ArgumentNullException("entityType");
            }

            List<PropertyHierarchyData> result = new List<PropertyHierarchyData>();
            if (string.IsNullOrEmpty(str))
            {
                return result;
            }

            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, LoadXml does not fetch external documents that the text refers
                // to.
                doc.XmlResolver = null;
                doc.LoadXml(str);
                // The root element must be named List; any other root is rejected as bad input.
                XmlNode xmlList = doc.SelectSingleNode(LIST_NODE);
                if (xmlList == null)
                {
                    throw new ArgumentException(@"Bad input", "str");
                }
                foreach (XmlNode itemNode in xmlList.SelectNodes(ITEM_NODE))
                {
                    // IconId is the one attribute allowed to be absent. A missing attribute from
                    // this list rejects the whole string, not just the item.
                    string[] mndAttrs = new string[] { PROPERTY_ATTRIBUTE, SORT_ATTRIBUTE, EMPTY_VALUE_ATTRIBUTE, SORT_PROPERTY_ATTRIBUTE };
                    if (itemNode.Attributes == null ||
                        mndAttrs.Any(attrName => itemNode.Attributes[attrName] == null))
                    {
                        throw new ArgumentException(@"Bad input", "str");
                    }

                    string propertyName = itemNode.Attributes[PROPERTY_ATTRIBUTE].Value;
                    IRuntimePropertyInfo property = entityType.GetProperty(propertyName, null);
                    if (property == null)
                    {
                        // An item that names a property the type no longer has is skipped quietly,
                        // and the rest of the list still loads.
                        continue;
                    }

                    // код может работать с недоделанными данными, поэтому 
                    // сбрасываем некорректное sortProperty
                    string sortProperty = itemNode.Attributes[SORT_PROPERTY_ATTRIBUTE].Value;
                    if (!string.IsNullOrEmpty(sortProperty) && MetaPropertyHelper.GetDataType(property).GetProperty(sortProperty, null) == null)
                    {
                        sortProperty = string.Empty;
                    }

                    PropertyHierarchyData.SortType sort;
                    int? iconId;
                    try
                    {
                        // A non-numeric Sort or IconId is wrapped as ArgumentException. A numeric
                        // value too large for int raises OverflowException, which is not caught
                        // here.
                        sort = (PropertyHierarchyData.SortType)int.Parse(itemNode.Attributes[SORT_ATTRIBUTE].Value);
                        string srtIcId = itemNode.Attributes[ICON_ID_ATTRIBUTE]?.Value;
                        iconId = string.IsNullOrEmpty(srtIcId) ? null : (int?)int.Parse(srtIcId);
                    }
                    catch (FormatException ex)
                    {
                        throw new ArgumentException(@"Bad input", "str", ex);
                    }

                    // The cast accepts any int, so this rejects a stored number that names no
                    // SortType member.
                    if (!Enum.IsDefined(typeof(PropertyHierarchyData.SortType), sort))
                    {
                        throw new ArgumentException(@"Bad input", "str");
                    }
                    result.Add(new PropertyHierarchyData(
                        entityType, propertyName, sort,
                        itemNode.Attributes[EMPTY_VALUE_ATTRIBUTE].Value, sortProperty, iconId, _expressionConverter));
                }
            }
            catch (XmlException ex)
            {
                // Parse errors from LoadXml are wrapped with the same message. ArgumentExceptions
                // thrown inside the try are not XmlException and pass out unchanged.
                throw new ArgumentException(@"Bad input", "str", ex);
            }

            return result;
        }
    }
}
