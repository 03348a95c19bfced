/*
 * Holds a row-numbering expression: an Over source, ordering columns and partition column names.
 * All of it is passed unchanged to the writer's overload for this type, and there is no Optimize
 * override.
 */
using System.Collections.Generic;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlRowNumberFunction : SqlStatement
    {
        public SqlAliasableObject Over { get; set; }
        public List<SqlSortColumn> OverOrderByColumns { get; set; }
        public List<string> OverPartitionBy { get; set; }
        
        public override string Write(ISqlWriter sqlWriter)
        {
            return SurroundWithBrackets ? "(" + sqlWriter.Write(this) + ")" : sqlWriter.Write(this);
        }
    }
}
