/*
 * A named primary key on a table, listing its columns in a list created empty, with a flag for
 * nonclustered storage.
 */
using System.Collections.Generic;
using Dalritor.Core.QueryBuilder.Schema;

namespace Dalritor.Core.QueryBuilder
{
    public class SqlPrimaryKey
    {
        public string Name { get; set; }
        public List<SqlColumn> Columns { get; set; }
        public SqlTable Table { get; set; }

        public bool IsNonClustered { get; set; }

        public SqlPrimaryKey()
        {
            Columns = new List<SqlColumn>();
        }
    }
}
