/*
 * Condition wrapping an exists subquery. CanReturnNull is false because an EXISTS test yields only
 * true or false, never NULL.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlExistsCondition : SqlConditionBase
    {
        public SqlExistsQuery Query { get; set; }

        public override string Write(ISqlWriter sqlWriter) => SurroundWithBrackets
            ? ("(" + sqlWriter.Write(this) + ")")
            : sqlWriter.Write(this);

        public override bool CanReturnNull()
        {
            return false;
        }
    }
}
