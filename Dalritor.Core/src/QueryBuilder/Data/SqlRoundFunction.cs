/*
 * A one-argument function node with an extra Precision operand, rendered by the writer. Optimize
 * calls Precision's Optimize and then lets SqlSystemFunction optimize SqlObject.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlRoundFunction : SqlSystemFunction
    {
        public SqlStatement Precision { get; set; }


        public override string Write(ISqlWriter sqlWriter)
        {
            return SurroundWithBrackets ? "(" + sqlWriter.Write(this) + ")" : sqlWriter.Write(this);
        }

        public override SqlStatement Optimize()
        {
            Precision.Optimize();
            return base.Optimize();
        }
    }
}
