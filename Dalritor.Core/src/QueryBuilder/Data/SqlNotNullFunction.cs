/*
 * A null-check condition over InnerSql, rendered through the writer's SqlConditionBase overload.
 * Optimization can replace it with a boolean constant, and it reports that it never yields null
 * itself.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlNotNullFunction : SqlConditionBase
    {
        // Функция проверки значения Is Not Null.
        public SqlStatement InnerSql { get; set; }

        public override string Write(ISqlWriter sqlWriter)
        {
            return SurroundWithBrackets ? "(" + sqlWriter.Write((SqlConditionBase) this) + ")" : sqlWriter.Write((SqlConditionBase) this);
        }

        public override SqlStatement Optimize()
        {
            InnerSql = InnerSql.Optimize();
            // A value that cannot be null always passes the check, so the node becomes true, or
            // false when InvertMeaning flips it.
            if (!InnerSql.CanReturnNull()) return new SqlConstant(!InvertMeaning);
            return base.Optimize();
        }

        public override bool CanReturnNull()
        {
            return false;
        }
    }
}
