/*
 * Describes one sort key of a report: a stored property name and an order sign, plus a runtime
 * link to the resolved ExpressReportProperty. ListToString turns a list of these into readable
 * text, and HasChanges compares only the serialized fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Editors.Expressions;
using System.Xml.Serialization;
using Dalritor.Common.Resource.Properties;

namespace Dalritor.ExpressReport
{
    [Serializable]
    [XmlType("ExpressReportSortProperty")]
    public class ExpressReportSortProperty
    {
        public ExpressReportSortProperty()
        {
            PropertyName = string.Empty;
            // Any positive Order counts as ascending and zero or negative as descending, so the
            // default of 1 means ascending.
            Order = 1;
        }

        [Browsable(false)]
        public string PropertyName { get; set; }

        [XmlIgnore]
        [LocalizedDisplayName("ExpressReport_PropertyName")]
        public string DisplayPropertyName
        {
            get
            {
                if (Property == null)
                {
                    return string.Empty;
                }

                return Property.Name;
            }
        }

        [LocalizedDisplayName("ExpressReport_Order")]
        public int Order { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public ExpressReportProperty Property { get; set; }

        /// <summary>
        /// Returns null for a null list and an empty string for an empty one. Each item shows its
        /// resolved property's Name. An unresolved item instead shows its PropertyName, converted
        /// to display form by expressionConverter in the context of objectType. Entries are joined
        /// by a comma and space, giving text like "Amount: &lt;ascending text&gt;, Date:
        /// &lt;descending text&gt;".
        /// </summary>
        public static string ListToString(List<ExpressReportSortProperty> list, EntityType objectType, IExpressionConverter expressionConverter)
        {
            if (list == null)
            {
                return null;
            }

            StringBuilder res = new StringBuilder();
            foreach (ExpressReportSortProperty item in list)
            {
                string propertyName = item.Property != null ? item.Property.Name : expressionConverter.ExpressionSystemToDisplay(item.PropertyName, new Core.DataStruct.EntityFilter.EntityTypeContext(objectType), ExpressionType.GetStringType(objectType.Model));
                if (res.Length > 0)
                {
                    res.Append(", ");
                }

                res.AppendFormat("{0}: {1}", propertyName, item.Order > 0 ? Resources.Sort_DirectionAscending : Resources.Sort_DirectionDescending);
            }
            return res.ToString();
        }

        /// <summary>
        /// Ignores Property, which is not serialized, and originalSort must not be null.
        /// </summary>
        public bool HasChanges(ExpressReportSortProperty originalSort)
        {
            return PropertyName != originalSort.PropertyName || Order != originalSort.Order;
        }
    }
}
