using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Dalritor.Core.DataStruct;

namespace Dalritor.ExpressReport
{
    /// <summary>
    /// The row number column that every report table gets first (Key "_RowNum"); the tables of
    /// arrays and catalogs refer to it. It is never stored with the report.
    /// </summary>
    public class ExpressReportUIDProperty : ExpressReportProperty
    {
        public override string Name
        {
            get { return Key; }
            set { throw new InvalidOperationException(); }
        }

        /// <summary>
        /// The column's system type, by name.
        /// </summary>
        public override string TypeName
        {
            get { return typeof(long).FullName; }
            set { throw new InvalidOperationException(); }
        }

        public override object GetValue(IEntity entity, Dictionary<string, object> additionalCalculatedValues)
        {
            return entity.UID;
        }
    }
}
