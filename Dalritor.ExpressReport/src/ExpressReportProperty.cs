/*
 * Abstract base for a report property that computes a value from an entity. Among the members
 * declared here, only Key is left to XML serialization. The XmlInclude attributes let a serializer
 * handle the two listed subclasses through this base type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using System.Xml.Serialization;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.ExpressReport
{
    [Serializable]
    [XmlType("ExpressReportProperty")]
    [XmlInclude(typeof(ExpressReportCommonProperty))]
    [XmlInclude(typeof(ExpressReportExpressionProperty))]
    public abstract class ExpressReportProperty : IKeyObject
    {
        protected ExpressReportProperty()
        {
            Key = string.Empty;
        }

        [XmlIgnore]
        public abstract string Name { get; set; }

        [XmlIgnore]
        public abstract string TypeName { get; set; }

        [XmlIgnore]
        public virtual bool Active { get; set; }

        [Browsable(false)]
        public string Key { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public EntityTypeContext DataSourceEntityTypes { get; set; }

        /// <summary>
        /// Compares only the four shared fields, and originalProperty must not be null. Subclasses
        /// can override this to compare their own fields as well.
        /// </summary>
        public virtual bool HasChanges(ExpressReportProperty originalProperty)
        {
            return Active != originalProperty.Active || Key != originalProperty.Key || Name != originalProperty.Name || TypeName != originalProperty.TypeName;
        }

        public abstract object GetValue(IEntity entity, Dictionary<string, object> additionalCalculatedValues);
    }
}
