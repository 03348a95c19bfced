/*
 * Base for FROM items: a table with an optional scheme, plus a singly linked chain of joins
 * through the Join property. Append adds at the chain's end, Insert adds right after this item,
 * and GetByAlias walks the chain from this item onward.
 */
using Dalritor.Core.Extensions;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public abstract class SqlFromItem : SqlStatement
    {
        #region Public methods

        public SqlAliasableObject Table { get; set; }

        public SqlIdentifier Scheme { get; set; }

        public SqlJoin Join { get; set; }

        /// <summary>
        /// Вставить присоединение в конец цепочки
        /// </summary>
        /// <param name="nextJoin"></param>
        /// <returns></returns>
        public SqlFromItem Append(SqlJoin nextJoin)
        {
            if (this.Join == null)
                this.Join = nextJoin;
            else
                this.Join.Append(nextJoin);
            return this;
        }

        /// <summary>
        /// Находит таблицу по псевдониму
        /// </summary>
        /// <param name="alias"></param>
        /// <returns></returns>
        public SqlFromItem GetByAlias(string alias)
        {
            SqlFromItem current = this;
            do
            {
                // Every item in the chain needs a Table. This item is checked before its joins,
                // and the first item whose Table.Alias equals alias is returned.
                if (current.Table.Alias == alias) return current;
            } while ((current = current.Join) != null);
            return null;
        }

        public SqlFromItem Insert(SqlJoin join)
        {
            // Example: for A -> B, Insert(C) gives A -> C -> B. When this item already has a join,
            // any chain already on the inserted join is replaced.
            if (this.Join != null)
                join.Join = this.Join;
            this.Join = join;
            return this;
        }

        #endregion

        #region Constructors

        public SqlFromItem()
        { }

        public SqlFromItem(string tableName)
            : this(tableName, null, null)
        { }

        public SqlFromItem(string tableName, string alias, string scheme = null)
        {
            Table = new SqlAliasableObject(new SqlIdentifier(tableName), alias);
            // Scheme stays null when the scheme text is null or whitespace.
            if (scheme.IsNullOrWhiteSpace() == false)
                Scheme = new SqlIdentifier(scheme);
        }

        public SqlFromItem(SqlAliasableObject table, SqlIdentifier scheme = null)
        {
            Scheme = scheme;
            Table = table;
        }

        #endregion

        #region Шлюз (Gateway)

        /// <summary>
        /// Defaults to true for every new item.
        /// </summary>
        private bool _withNoLock = true;

        public bool WithNoLock
        {
            get => _withNoLock;
            set => _withNoLock = value;
        }
        #endregion
    }
}
