using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Dalritor.ExpressReport
{
    /// <summary>
    /// A relation that the user adds between two columns of the report's tables, by table and
    /// column name.
    /// </summary>
    [Serializable]
    [XmlType("ExpressReportDataRelation")]
    public class ExpressReportDataRelation : IReportRelation
    {
        public ExpressReportDataRelation()
        {
            RelationName = string.Empty;
            ParentTableName = string.Empty;
            ParentColumnName = string.Empty;
            ChildTableName = string.Empty;
            ChildColumnName = string.Empty;
        }

        [Browsable(false)]
        public string RelationName { get; set; }

        public string ParentTableName { get; set; }

        public string ParentColumnName { get; set; }

        public string ChildTableName { get; set; }

        public string ChildColumnName { get; set; }

        /// <summary>
        /// The report's data sources, which the relation editor offers tables from.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public List<ExpressReportDataSource> DataSources { get; set; }

        public bool HasChanges(ExpressReportDataRelation originalRelation)
        {
            return RelationName != originalRelation.RelationName
                   || ParentTableName != originalRelation.ParentTableName
                   || ParentColumnName != originalRelation.ParentColumnName
                   || ChildTableName != originalRelation.ChildTableName
                   || ChildColumnName != originalRelation.ChildColumnName;
        }
    }
}
