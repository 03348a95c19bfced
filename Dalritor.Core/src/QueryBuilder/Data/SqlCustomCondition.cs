using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    /// <summary>
    /// Lets any statement be used where a condition is required.
    /// </summary>
    public class SqlCustomCondition : SqlConditionBase
    {
        public SqlCustomCondition()
            : base()
        { }

        public SqlCustomCondition(SqlStatement innerStatement)
        {
            InnerStatement = innerStatement;
        }

        public SqlStatement InnerStatement { get; set; }

        public override string Write(ISqlWriter sqlWriter) => SurroundWithBrackets
            ? ("(" + sqlWriter.Write(this) + ")")
            : sqlWriter.Write(this);

        /// <summary>
        /// Если внутреннее выражение типа CaseFunction в результате выполнения может
        /// быть как CaseFunction, так и SqlConditionGroup в зависимости от внутренних условий.
        /// </summary>
        /// <returns></returns>
        public override SqlStatement Optimize()
        {
            // InnerStatement must be set before Optimize is called, because it is dereferenced
            // here.
            InnerStatement = InnerStatement.Optimize();
            return base.Optimize();
        }
    }
}
