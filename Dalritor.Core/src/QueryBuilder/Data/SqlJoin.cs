/*
 * Join item: a table with an ON predicate and a join type, chained through the inherited Join link
 * and rendered by the writer.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlJoin : SqlFromTable
    {
        #region Properties

        /// <summary>
        /// Предикат
        /// </summary>
        public SqlConditionBase Predicate { get; set; }

        /// <summary>
        /// Тип присоединения sql_join_type
        /// </summary>
        public SqlJoinTypes JoinType { get; set; }

        #endregion

        #region Constructors

        public SqlJoin()
            : base()
        {
            // Every constructor defaults JoinType to Inner; set it afterwards for other join
            // kinds.
            JoinType = SqlJoinTypes.Inner;
        }

        public SqlJoin(string tableName, string scheme = null)
            : base(tableName, scheme)
        {
            JoinType = SqlJoinTypes.Inner;
        }

        public SqlJoin(string tableName, string alias, string scheme = null)
            : base(tableName, alias, scheme)
        {
            JoinType = SqlJoinTypes.Inner;
        }

        #endregion

        #region Override methods

        public override string Write(ISqlWriter sqlWriter) => SurroundWithBrackets
            ? ("(" + sqlWriter.Write(this) + ")")
            : sqlWriter.Write(this);

        #endregion

    }
}
