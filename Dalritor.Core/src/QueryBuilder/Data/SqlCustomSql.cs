/*
 * Carries raw SQL text that Write emits verbatim without consulting the writer, optionally wrapped
 * in parentheses.
 */
namespace Dalritor.Core.QueryBuilder.Data
{
    using Interfaces;

    public class SqlCustomSql : SqlStatement
    {
        #region Properties

        public string SQL { get; set; }

        #endregion

        public SqlCustomSql(string sql)
        {
            SQL = sql;
        }

        public override string Write(ISqlWriter sqlWriter) => SurroundWithBrackets
            ? ("(" + SQL + ")")
            : SQL;
    }
}
