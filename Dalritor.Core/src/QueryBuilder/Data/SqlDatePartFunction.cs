/*
 * System function node holding a SqlDateParts value for the writer to render, parenthesised when
 * SurroundWithBrackets is set.
 */
namespace Dalritor.Core.QueryBuilder.Data
{
    using Interfaces;

    public class SqlDatePartFunction : SqlSystemFunction
    {

        #region Properties

        public SqlDateParts DatePart { get; set; }

        #endregion

        #region Override methods

        public override string Write(ISqlWriter sqlWriter) => SurroundWithBrackets
            ? ("(" + sqlWriter.Write(this) + ")")
            : sqlWriter.Write(this);

        #endregion

    }
}
