/*
 * System function node without properties; the writer produces its SQL, and parentheses are added
 * when SurroundWithBrackets is set.
 */
namespace Dalritor.Core.QueryBuilder.Data
{
    using Interfaces;

    /// <summary>
    /// Функция получения текущего времени.
    /// </summary>
    public class SqlGetUtcDateFunction : SqlSystemFunction
    {
        #region Override methods

        public override string Write(ISqlWriter sqlWriter) => SurroundWithBrackets
            ? ("(" + sqlWriter.Write(this) + ")")
            : sqlWriter.Write(this);
        
        #endregion

    }
}
