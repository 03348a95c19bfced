/*
 * Adds a Start operand to the string-part node. Optimize rewrites Start in place, and then
 * SqlSystemFunction optimizes SqlObject if one is present.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlSubstringFunction : SqlStringPartFunction
    {
        public SqlStatement Start { get; set; }


        public override string Write(ISqlWriter sqlWriter)
        {
            return SurroundWithBrackets ? "(" + sqlWriter.Write(this) + ")" : sqlWriter.Write(this);
        }

        public override SqlStatement Optimize()
        {
            // Start has no null check, unlike SqlObject in the base class, so it must be set.
            Start = Start.Optimize();
            return base.Optimize();
        }
    }
}
