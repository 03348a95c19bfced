/*
 * Describes a catalog bound to an entity type and one of its properties, persisted by type and
 * property names. Captions are resolved when read, through DataSourceEntityTypes, which is not
 * serialized and must be set before the display properties or GetLink are used. GetLink turns the
 * owning TypeData filter, optionally joined with a property match, into display text. HasChanges
 * compares the persisted names and then defers to TypeData.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.ExpressReport.Properties;

namespace Dalritor.ExpressReport
{
    [Serializable]
    [XmlType("ExpressReportCatalog")]
    public class ExpressReportCatalog : IReportRelation
    {
        public ExpressReportCatalog()
        {
            Name = string.Empty;
            TypeName = string.Empty;
            PropertyName = string.Empty;
            RelationName = string.Empty;
        }

        [LocalizedDisplayName("ExpressReport_Name")]
        public string Name { get; set; }

        [Browsable(false)]
        public string TypeName { get; set; }

        [XmlIgnore]
        [LocalizedDisplayName("ExpressReport_TypeName")]
        public string DisplayTypeName
        {
            get
            {
                // An unknown or empty TypeName yields no type and so an empty caption.
                var type = DataSourceEntityTypes.Model.GetEntityType(TypeName);
                return type == null ? string.Empty : type.GetCaption();
            }
        }

        [Browsable(false)]
        public string PropertyName { get; set; }

        [XmlIgnore]
        [LocalizedDisplayName("ExpressReport_PropertyName")]
        public string DisplayPropertyName
        {
            get
            {
                var type = DataSourceEntityTypes.Model.GetEntityType(TypeName);
                if (type == null)
                    return string.Empty;

                var property = type.GetProperty(PropertyName, true);
                return property == null ? string.Empty : property.GetCaption();
            }
        }

        [Browsable(false)]
        public ExpressReportTypeData TypeData { get; set; }

        [Browsable(false)]
        public string RelationName { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public EntityTypeContext DataSourceEntityTypes { get; set; }

        /// <summary>
        /// RelationName is not part of the comparison; TypeData must be set on both sides because
        /// it is dereferenced directly.
        /// </summary>
        public bool HasChanges(ExpressReportCatalog originalCatalog)
        {
            if (Name != originalCatalog.Name)
                return true;
            
            if (TypeName != originalCatalog.TypeName)
                return true;
            
            if (PropertyName != originalCatalog.PropertyName)
                return true;
            
            if (TypeData.HasChanges(originalCatalog.TypeData))
                return true;
            
            return false;
        }

        public string GetLink(IExpressionParsing expressionParsing, IExpressionConverter expressionConverter)
        {
            // The type is resolved through the report's model, not DataSourceEntityTypes; an empty
            // TypeName or PropertyName leaves type or property null, which sends control to the
            // filter-only branch or the fallback text.
            var type = string.IsNullOrEmpty(TypeName) ? null : TypeData.Report.GetModel()?.GetEntityType(TypeName);
            var property = string.IsNullOrEmpty(PropertyName) ? null : type?.GetProperty(PropertyName, null);

            // With a property, the parsed filter is ANDed with an equality between that property
            // and an ArrayContainerPropertyExpression over "UID" with argument 1, then converted
            // in the context of the property's reflected type.
            if (property != null)
            {
                var relationContext = new EntityTypeContext(property.ReflectedType, DataSourceEntityTypes);
                var relationExpression = expressionParsing.Parse(TypeData.Filter)
                    .And(Expression.Equal(Expression.EntityProperty(property.Name), new ArrayContainerPropertyExpression("UID", 1)));

                return expressionConverter.ExpressionSystemToDisplay(relationExpression, relationContext);
            }

            // Without a property, the filter alone is converted; type may still be null here when
            // TypeName is empty or unknown.
            if (!string.IsNullOrEmpty(TypeData.Filter))
            {
                var relationContext = new EntityTypeContext(type, DataSourceEntityTypes);
                var relationExpression = expressionParsing.Parse(TypeData.Filter);
                return expressionConverter.ExpressionSystemToDisplay(relationExpression, relationContext);
            }

            // Neither a property nor a filter: the localized "link not specified" text is shown.
            return Resources.Catalog_LinkNotSpecified;
        }
    }
}
