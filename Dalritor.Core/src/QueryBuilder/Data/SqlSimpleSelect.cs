/*
 * Wraps a single statement for the writer's overload for this type. Optimize replaces Statement
 * with its optimized form before the base step, so Statement must be set first.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlSimpleSelect : SqlStatement
    {
        public SqlStatement Statement { get; set; }

        public override string Write(ISqlWriter sqlWriter)
        {
            return SurroundWithBrackets ? "(" + sqlWriter.Write(this) + ")" : sqlWriter.Write(this);
        }

        public override SqlStatement Optimize()
        {
            Statement = Statement.Optimize();
            return base.Optimize();
        }
    }
}
