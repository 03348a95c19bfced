/*
 * System function node without fields of its own; its SQL comes from the writer, parenthesised
 * when SurroundWithBrackets is set.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    /// <summary>
    /// длина строки
    /// </summary>
    public class SqlLengthFunction : SqlSystemFunction
    {

        #region Override methods

        public override string Write(ISqlWriter sqlWriter) => SurroundWithBrackets
            ? ("(" + sqlWriter.Write(this) + ")")
            : sqlWriter.Write(this);

        #endregion

    }
}
