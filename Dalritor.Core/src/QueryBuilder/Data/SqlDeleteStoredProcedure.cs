/*
 * Query node holding a stored procedure name. Execute passes it to the executor's Delete and
 * returns null, and Write renders it through the writer.
 */
namespace Dalritor.Core.QueryBuilder.Data
{
    using Interfaces;

    public class SqlDeleteStoredProcedure : SqlQueryBase
    {
        #region Properties

        public SqlAliasableObject StoredProcedureName { get; set; }

        #endregion

        #region Override methods

        public override SqlSelectResult Execute(IDbExecutor dbExecutor)
        {
            dbExecutor.Delete(this);
            return null;
        }

        public override string Write(ISqlWriter sqlWriter) => SurroundWithBrackets
           ? ("(" + sqlWriter.Write(this) + ")")
           : sqlWriter.Write(this);

        #endregion

    }
}
