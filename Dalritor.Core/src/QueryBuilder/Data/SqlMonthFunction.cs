/*
 * Hands SQL rendering of this one-argument function node to the writer's overload for this type,
 * adding parentheses when SurroundWithBrackets is set.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlMonthFunction : SqlSystemFunction
    {
        public override string Write(ISqlWriter sqlWriter)
        {
            return SurroundWithBrackets ? "(" + sqlWriter.Write(this) + ")" : sqlWriter.Write(this);
        }
    }
}
