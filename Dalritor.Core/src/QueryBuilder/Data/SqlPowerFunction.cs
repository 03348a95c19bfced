/*
 * A one-argument function node with an extra Power operand. Optimize rewrites Power in place, then
 * SqlSystemFunction optimizes SqlObject.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlPowerFunction : SqlSystemFunction
    {
        public SqlStatement Power { get; set; }

        public override string Write(ISqlWriter sqlWriter)
        {
            return SurroundWithBrackets ? "(" + sqlWriter.Write(this) + ")" : sqlWriter.Write(this);
        }

        public override SqlStatement Optimize()
        {
            // Power is dereferenced without a check, so a null Power throws here.
            Power = Power.Optimize();
            return base.Optimize();
        }
    }
}
