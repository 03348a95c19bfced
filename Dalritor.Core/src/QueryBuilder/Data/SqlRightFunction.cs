/*
 * Hands SQL rendering of this string-part node, with its Length operand, to the writer's overload
 * for this type, adding optional parentheses.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlRightFunction : SqlStringPartFunction
    {
        public override string Write(ISqlWriter sqlWriter)
        {
            return SurroundWithBrackets ? "(" + sqlWriter.Write(this) + ")" : sqlWriter.Write(this);
        }
    }
}
