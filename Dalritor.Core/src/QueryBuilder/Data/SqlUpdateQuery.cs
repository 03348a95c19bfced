/*
 * UPDATE statement node with an optional join and condition, run through an IDbExecutor and
 * rendered by an ISqlWriter.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlUpdateQuery : SqlSetQuery
    {
        public SqlJoin Join { get; set; }
        public SqlConditionBase Condition { get; set; }

        public override SqlSelectResult Execute(IDbExecutor dbExecutor)
        {
            dbExecutor.Update(this);
            // An update yields no result set, so callers get null.
            return null;
        }

        public override string Write(ISqlWriter sqlWriter)
        {
            return (SurroundWithBrackets) ? "(" + sqlWriter.Write(this) + ")" : sqlWriter.Write(this);
        }
    }
}
