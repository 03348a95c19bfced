/*
 * Pairs one column with a sort direction (the SortOrder enum from System.Data.SqlClient) to
 * describe a single ordering entry; both values are public settable properties.
 */
using System.Data.SqlClient;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlSortColumn
    {
        /// <summary>
        /// Leaves Column null, so callers must assign it through the property before the entry is
        /// used.
        /// </summary>
        public SqlSortColumn()
        {
        }

        /// <summary>
        /// The field name becomes a one-part column with no table alias.
        /// </summary>
        public SqlSortColumn(string fieldName, SortOrder direction)
        {
            Column = new SqlAliasableObject(fieldName);
            Direction = direction;
        }

        public SqlSortColumn(SqlAliasableObject column, SortOrder direction)
        {
            Column = column;
            Direction = direction;
        }

        public SqlAliasableObject Column { get; set; }
        public SortOrder Direction { get; set; }
    }
}
