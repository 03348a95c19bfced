/*
 * FROM clause holding a list of table items, each heading its own join chain. GetByAlias searches
 * those chains, and the constructors fill the list from names, aliasable objects or ready table
 * items.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlFromClause : SqlStatement
    {
        #region Public methods

        private SqlFromTableList _tables;

        public SqlFromTableList Tables
        {
            // The list is created on first read, so Tables never returns null, even after being
            // set to null.
            get => _tables ?? (_tables = new SqlFromTableList());
            set => _tables = value;
        }

        /// <summary>
        /// Находит таблицу по псевдониму
        /// </summary>
        /// <param name="alias"></param>
        /// <returns></returns>
        public SqlFromItem GetByAlias(string alias)
        {
            // Tables are searched in list order and the first item whose alias matches wins; null
            // means no match, including for an empty list.
            SqlFromItem result = null;
            foreach (var table in Tables)
                if ((result = table.GetByAlias(alias)) != null)
                    break;
            return result;
        }

        #endregion

        #region Constructors

        public SqlFromClause()
        { }

        public SqlFromClause(params string[] tableNames)
        {
            foreach (var tableName in tableNames)
                Tables.Add(new SqlFromTable(tableName));
        }

        public SqlFromClause(params SqlAliasableObject[] tables)
        {
            foreach (var table in tables)
                Tables.Add(new SqlFromTable(table));
        }

        public SqlFromClause(params SqlFromTable[] tables)
        {
            Tables.AddRange(tables);
        }

        #endregion

        public override string Write(ISqlWriter sqlWriter)
            => SurroundWithBrackets
            ? ("(" + sqlWriter.Write(this) + ")")
            : sqlWriter.Write(this);
    }
}
