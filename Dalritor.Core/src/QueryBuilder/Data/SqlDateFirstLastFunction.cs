/*
 * System function node that the writer renders for a SqlDateParts unit, with IsFirst choosing
 * between the first and the last date. Parentheses are added on request.
 */
namespace Dalritor.Core.QueryBuilder.Data
{
    using Interfaces;

    public class SqlDateFirstLastFunction : SqlSystemFunction
    {
        #region Properties

        /// <summary>
        /// Является ли дата поиска первой? LastDate если False. 
        /// </summary>
        public bool IsFirst { get; set; }

        public SqlDateParts DatePart { get; set; }

        #endregion

        #region Override methods

        public override string Write(ISqlWriter sqlWriter) => SurroundWithBrackets
            ? ("(" + sqlWriter.Write(this) + ")")
            : sqlWriter.Write(this);

        #endregion
    }
}
