/*
 * Delete query holding the target table, an optional join and a condition. Write renders it
 * through the writer, and Execute passes it to the executor's Delete.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlDeleteQuery : SqlQueryBase
    {
        #region Properties

        public SqlJoin Join { get; set; }

        public SqlAliasableObject DeleteTable { get; set; }

        public SqlConditionBase Condition { get; set; }

        #endregion

        #region Overrides

        public override SqlSelectResult Execute(IDbExecutor dbExecutor)
        {
            // Whatever Delete returns is discarded, and the call always yields null.
            dbExecutor.Delete(this);
            return null;
        }

        public override string Write(ISqlWriter sqlWriter) => SurroundWithBrackets
            ? ("(" + sqlWriter.Write(this) + ")")
            : sqlWriter.Write(this);

        #endregion
    }
}
