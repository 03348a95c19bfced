/*
 * Hands SQL rendering of this two-operand function node to the writer's overload for this type,
 * adding parentheses when SurroundWithBrackets is set.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlMinFunction : SqlBinaryFunction
    {
        public override string Write(ISqlWriter sqlWriter)
        {
            return SurroundWithBrackets ? "(" + sqlWriter.Write(this) + ")" : sqlWriter.Write(this);
        }
    }
}
