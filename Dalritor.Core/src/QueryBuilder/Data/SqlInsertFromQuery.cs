/*
 * Insert query that fills a table from assignment pairs, with an optional column list, FROM clause
 * and condition. The writer renders it, and Execute passes it to the executor's Insert and always
 * returns null.
 */
using Dalritor.Core.QueryBuilder.Interfaces;
using System.Collections.Generic;

namespace Dalritor.Core.QueryBuilder.Data
{
    /// <summary>
    /// запрос для добавления данных в таблицу при помощи присваивания
    /// Example:
    ///   INSERT INTO tablename(name, code)
    ///   SELECT person_name, person_code FROM person
    /// </summary>
    public class SqlInsertFromQuery : SqlSetQuery
    {
        public SqlInsertFromQuery()
            : base()
        { }

        public SqlInsertFromQuery(SqlAliasableObject intoTable)
            : this()
        {
            Table = intoTable;
        }

        public SqlInsertFromQuery(SqlAliasableObject intoTable, params SqlSetQueryPair[] pairs)
            : this(intoTable)
        {
            // The pairs array is copied into a new list, replacing whatever SetPairs held.
            SetPairs = new List<SqlSetQueryPair>(pairs);
        }

        public SqlInsertFromQuery(SqlAliasableObject intoTable, IList<SqlAliasableObject> intoColumns,
            IList<SqlStatement> values, List<SqlAliasableObject> columns)
            : this(intoTable)
        {
            // Columns is stored as given, without copying.
            Columns = columns;
            // Each pair matches intoColumns[i] with values[i] and is added to the existing
            // SetPairs. values must have at least as many items as intoColumns, and any extra
            // values are ignored.
            for (int i = 0; i < intoColumns.Count; i++)
            {
                SetPairs.Add(new SqlSetQueryPair(intoColumns[i], values[i]));
            }
        }

        public List<SqlAliasableObject> Columns { get; set; }

        public SqlFromClause From { get; set; }

        /// <summary>
        /// Условия при которых обновляются данные в таблице
        /// </summary>
        public SqlConditionBase Condition { get; set; }

        public override string Write(ISqlWriter sqlWriter) => SurroundWithBrackets
            ? ("(" + sqlWriter.Write(this) + ")")
            : sqlWriter.Write(this);

        public override SqlSelectResult Execute(IDbExecutor dbExecutor)
        {
            dbExecutor.Insert(this);
            return null;
        }
    }
}
