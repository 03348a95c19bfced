/*
 * Represents a table in a FROM clause that renders itself through an ISqlWriter and keeps its
 * joins as a singly linked chain in the order they were added.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    /// <summary>
    ///     Represents a table in the FROM clause.
    /// </summary>
    public class SqlFromTable : SqlFromItem
    {
        #region Construction
        public SqlFromTable()
        {
        }

        public SqlFromTable(string tableName, string scheme = null)
            : base(tableName, null, scheme)
        {
        }

        public SqlFromTable(string tableName, string alias, string scheme = null)
            : base(tableName, alias, scheme)
        {
        }

        public SqlFromTable(SqlAliasableObject table) : base(table)
        {
        }
        #endregion

        #region Implementation
        public override string Write(ISqlWriter sqlWriter)
        {
            // The writer renders this table and parentheses are added around its output only when
            // SurroundWithBrackets is set.
            return !SurroundWithBrackets 
                ? sqlWriter.Write(this) 
                : $"({sqlWriter.Write(this)})";
        }

        public void JoinWith(SqlJoin newJoin)
        {
            if (Join == null)
            {
                Join = newJoin;
            }
            else
            {
                // Walk to the last join so existing joins keep their order: with A joined to B,
                // joining C links it after B.
                var j = Join;

                while (j.Join != null)
                    j = j.Join;

                j.Join = newJoin;
            }
        }
        #endregion
    }
}
