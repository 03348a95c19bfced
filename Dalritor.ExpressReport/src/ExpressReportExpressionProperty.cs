using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct;

namespace Dalritor.ExpressReport
{
    /// <summary>
    /// Calculated column of a report table: its value is the expression, computed for each row
    /// under the column's Key.
    /// </summary>
    [Serializable]
    [XmlType("ExpressReportExpressionProperty")]
    public class ExpressReportExpressionProperty : ExpressReportProperty
    {
        public ExpressReportExpressionProperty()
        {
            Name = string.Empty;
            TypeName = string.Empty;
            Expression = string.Empty;
        }

        [XmlElement("Name")]
        [LocalizedDisplayName("ExpressReport_Name")]
        public override string Name { get; set; }

        [XmlElement("TypeName")]
        [Browsable(false)]
        public override string TypeName { get; set; }

        [XmlElement("Active")]
        [Browsable(false)]
        public override bool Active { get; set; }

        /// <summary>
        /// The expression in its system form.
        /// </summary>
        [Browsable(false)]
        public string Expression { get; set; }

        public override object GetValue(IEntity entity, Dictionary<string, object> additionalCalculatedValues)
        {
            // The value was calculated together with the entity and stored under this column's key.
            object value;
            return additionalCalculatedValues != null && additionalCalculatedValues.TryGetValue(Key, out value) ? value : null;
        }

        public override bool HasChanges(ExpressReportProperty originalProperty)
        {
            return !(originalProperty is ExpressReportExpressionProperty original) || base.HasChanges(originalProperty) || Expression != original.Expression;
        }
    }
}
