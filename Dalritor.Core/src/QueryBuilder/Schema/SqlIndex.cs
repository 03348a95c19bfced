using System.Collections.Generic;
using Dalritor.Core.QueryBuilder.Data;

namespace Dalritor.Core.QueryBuilder.Schema
{
    /// <summary>
    /// Describes an index of a table: its columns in order and an optional filter.
    /// </summary>
    public class SqlIndex
    {
        public string Name { get; set; }
        public string Scheme { get; set; }
        public SqlTable Table { get; set; }
        public bool IsUnique { get; set; }
        public bool IsClustered { get; set; }
        public List<SqlIndexItem> Items { get; set; }

        /// <summary>
        /// Filter of a filtered index; null for a plain one.
        /// </summary>
        public SqlConditionBase Where { get; set; }

        public SqlIndex()
        {
            Items = new List<SqlIndexItem>();
        }
    }
}
