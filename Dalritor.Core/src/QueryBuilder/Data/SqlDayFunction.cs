/*
 * System function node with no data of its own; the writer renders it, wrapped in parentheses when
 * SurroundWithBrackets is set.
 */
namespace Dalritor.Core.QueryBuilder.Data
{
    using Interfaces;

    /// <summary>
    /// Получение номера дня по аргументу
    /// </summary>
    public class SqlDayFunction : SqlSystemFunction
    {

        #region Override methods

        public override string Write(ISqlWriter sqlWriter) => SurroundWithBrackets
            ? ("(" + sqlWriter.Write(this) + ")")
            : sqlWriter.Write(this);

        #endregion

    }
}
