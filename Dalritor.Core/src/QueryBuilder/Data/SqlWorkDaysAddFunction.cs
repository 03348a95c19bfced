/*
 * Function node that adds a Duration of work days, rendered by the writer with optional brackets.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlWorkDaysAddFunction : SqlSystemFunction
    {
        public SqlStatement Duration { get; set; }

        public override string Write(ISqlWriter sqlWriter)
        {
            return (SurroundWithBrackets) ? "(" + sqlWriter.Write(this) + ")" : sqlWriter.Write(this);
        }

        public override SqlStatement Optimize()
        {
            // Duration must be non-null here, and it is optimized before the base optimization
            // runs.
            Duration = Duration.Optimize();
            return base.Optimize();
        }
    }
}
