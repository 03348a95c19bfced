/*
 * A substring-shaped node with an extra ReplaceWith operand. Write casts to SqlSubstringFunction
 * so the call binds to the writer's overload for that type. Optimize rewrites ReplaceWith, then
 * Start and SqlObject through the base chain.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlStuffFunction : SqlSubstringFunction
    {
        public SqlStatement ReplaceWith { get; set; }


        public override string Write(ISqlWriter sqlWriter)
        {
            return SurroundWithBrackets ? "(" + sqlWriter.Write((SqlSubstringFunction) this) + ")" : sqlWriter.Write((SqlSubstringFunction) this);
        }

        public override SqlStatement Optimize()
        {
            // ReplaceWith is dereferenced without a check, so it must be set before Optimize.
            ReplaceWith = ReplaceWith.Optimize();
            return base.Optimize();
        }
    }
}
