/*
 * Date-difference system function with a second date expression and a SqlDateParts unit, rendered
 * by the writer.
 */
namespace Dalritor.Core.QueryBuilder.Data
{
    using Interfaces;

    public class SqlDateDiffFunction : SqlSystemFunction
    {

        #region Properties

        public SqlStatement SecondDate { get; set; }
        public SqlDateParts DatePart { get; set; }

        #endregion

        #region Override methods

        public override string Write(ISqlWriter sqlWriter) => SurroundWithBrackets
            ? ("(" + sqlWriter.Write(this) + ")")
            : sqlWriter.Write(this);

        /// <summary>
        /// SecondDate must be non-null; it is optimized first, and the base optimization runs after
        /// it.
        /// </summary>
        public override SqlStatement Optimize()
        {
            SecondDate = SecondDate.Optimize();
            return base.Optimize();
        }

        #endregion

    }
}
