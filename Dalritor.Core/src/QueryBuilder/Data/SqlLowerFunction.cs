/*
 * System function node with no data of its own, rendered by the writer and wrapped in parentheses
 * when SurroundWithBrackets is set.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    /// <summary>
    /// перевод в нижний регистр
    /// </summary>
    public class SqlLowerFunction : SqlSystemFunction
    {
        #region  methods

        public override string Write(ISqlWriter sqlWriter) => SurroundWithBrackets
            ? ("(" + sqlWriter.Write(this) + ")")
            : sqlWriter.Write(this);
        #endregion
    }
}
