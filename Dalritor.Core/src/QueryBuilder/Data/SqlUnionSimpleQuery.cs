/*
 * SQL statement node that holds simple SELECT queries to be combined as a union, with an optional
 * alias.
 */
using System.Collections.Generic;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlUnionSimpleQuery : SqlStatement
    {
        public SqlUnionSimpleQuery()
        {
            Queries = new List<SqlSimpleSelect>();
        }

        public SqlAliasableObject Alias { get; set; }
        public List<SqlSimpleSelect> Queries { get; set; }

        public override string Write(ISqlWriter sqlWriter)
        {
            // The writer produces the text, and brackets are added when SurroundWithBrackets is
            // set.
            return (SurroundWithBrackets) ? "(" + sqlWriter.Write(this) + ")" : sqlWriter.Write(this);
        }
    }
}
