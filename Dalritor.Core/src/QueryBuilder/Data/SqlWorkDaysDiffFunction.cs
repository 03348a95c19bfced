/*
 * Function node for the work days between two dates, rendered by the writer with optional
 * brackets.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlWorkDaysDiffFunction : SqlSystemFunction
    {
        public SqlStatement SecondDate { get; set; }

        public override string Write(ISqlWriter sqlWriter)
        {
            return (SurroundWithBrackets) ? "(" + sqlWriter.Write(this) + ")" : sqlWriter.Write(this);
        }

        public override SqlStatement Optimize()
        {
            // SecondDate must be non-null here, and it is optimized before the base optimization
            // runs.
            SecondDate = SecondDate.Optimize();
            return base.Optimize();
        }
    }
}
