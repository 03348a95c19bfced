using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    /// <summary>
    /// Wraps one condition so that it is written as a group, optionally with inverted meaning.
    /// </summary>
    public class SqlConditionGroup : SqlConditionBase
    {
        public SqlConditionBase InnerCondition { get; private set; }

        public SqlConditionGroup(SqlConditionBase innerCondition)
            : this(false, innerCondition)
        { }

        public SqlConditionGroup(bool invertMeaning, SqlConditionBase innerCondition)
        {
            InnerCondition = innerCondition;
            InvertMeaning = invertMeaning;
        }

        public override string Write(ISqlWriter sqlWriter) => SurroundWithBrackets
            ? ("(" + sqlWriter.Write(this) + ")")
            : sqlWriter.Write(this);

        /// <summary>
        /// Когда InnerCondition выражение типа CaseFunction в результате выполнения новый объект может
        /// быть как CaseFunction, так и SqlConditionGroup в зависимости от внутренних условий.
        /// </summary>
        /// <returns></returns>
        public override SqlStatement Optimize()
        {
            if (InnerCondition != null)
            {
                SqlStatement statement = InnerCondition.Optimize();
                // Optimizing can turn the inner condition into a non-condition statement such as a
                // CASE; it is then wrapped in SqlCustomCondition so that InnerCondition stays a
                // condition.
                InnerCondition = statement as SqlConditionBase ?? new SqlCustomCondition { InnerStatement = statement };
            }
            return base.Optimize();
        }
    }
}
