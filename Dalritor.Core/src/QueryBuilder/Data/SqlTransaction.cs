/*
 * Wraps a database transaction and an adapter, passing every query and schema call straight to the
 * adapter while keeping a nesting count so that only the outermost Commit really commits.
 * Increment raises the count for each nested user; Commit lowers it until it reaches one, then
 * commits, closes the connection and raises OnClose. Rollback ignores the count and ends the
 * transaction at once. Dispose closes the connection only while the transaction is still live.
 */
using System.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.QueryBuilder.Schema;
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlTransaction : IDbExecutor, IDisposable
    {
        /// <summary>
        /// Signature of OnClose, which Close raises after a commit or rollback has finished the
        /// transaction.
        /// </summary>
        public delegate void CloseHandler();
        private readonly ISqlAdapter _adapter;
        private System.Data.Common.DbTransaction _transaction;
        private readonly DbConnection _connection;
        /// <summary>
        /// Nesting depth: 1 for the creator, plus one per Increment call, minus one per Commit that
        /// does not yet commit.
        /// </summary>
        private int _increment;

        public event CloseHandler OnClose;

        protected internal SqlTransaction(ISqlAdapter adapter, DbTransaction transaction)
        {
            _adapter = adapter;
            _transaction = transaction;
            // With a null transaction this is null too, so Close later skips closing a connection
            // but still raises OnClose.
            _connection = transaction?.Connection;
            _increment = 1;
        }

        public DbTransaction Transaction => _transaction;

        /// <summary>
        /// Each call must be matched by one extra Commit, or the real commit never happens.
        /// </summary>
        internal void Increment()
        {
            _increment++;
        }

        public void Commit()
        {
            if (Transaction != null)
            {
                // Example: after two Increment calls the count is 3; the first two Commits only
                // drop it to 2 and then 1, and the third one commits.
                if (_increment > 1)
                {
                    _increment--;
                    return;
                }

                try
                {
                    // If the transaction reports no connection, the commit is skipped but the
                    // connection is still closed and the transaction is still cleared.
                    if (Transaction.Connection != null)
                    {
                        Transaction.Commit();
                    }

                    Close();
                }
                finally
                {
                    // Runs even if Commit or Close throws, so any later Commit, Rollback or
                    // Dispose finds Transaction null and does nothing; the count is not reset.
                    _transaction = null;
                }
            }
        }

        public void Rollback()
        {
            // The count is not checked, so a rollback at any nesting depth ends the whole
            // transaction, and later Commits from outer users become no-ops.
            if (Transaction != null)
            {
                try
                {
                    if (Transaction.Connection != null)
                    {
                        Transaction.Rollback();
                    }

                    Close();
                }
                finally
                {
                    _transaction = null;
                }
            }
        }

        /// <summary>
        /// This and every member below forward unchanged to the adapter with no check of the
        /// transaction state, so they still reach the adapter after Commit or Rollback.
        /// </summary>
        public void ExecuteQuery(string query, IEnumerable<SqlStoredProcedureParameter> parameters)
        {
            _adapter.ExecuteQuery(query, parameters);
        }

        public SqlSelectResult Select(SqlSelectQuery query)
        {
            return _adapter.Select(query);
        }

        public SqlSelectResult Select(IEnumerable<SqlSelectQuery> queries)
        {
            return _adapter.Select(queries);
        }

        public bool Exists(SqlExistsQuery query)
        {
            return _adapter.Exists(query);
        }

        public SqlSelectResult Insert(SqlInsertQuery query)
        {
            return _adapter.Insert(query);
        }

        public void Insert(SqlInsertFromQuery query)
        {
            _adapter.Insert(query);
        }

        public void Update(SqlUpdateQuery query)
        {
            _adapter.Update(query);
        }

        public void Delete(SqlDeleteQuery query)
        {
            _adapter.Delete(query);
        }

        public void Refresh()
        {
            _adapter.Refresh();
        }

        public void Delete(SqlDeleteStoredProcedure query)
        {
            _adapter.Delete(query);
        }

        public SqlTable GetTable(string schema, string name)
        {
            return _adapter.GetTable(schema, name);

        }

        public IEnumerable<SqlTable> GetTables()
        {
            return _adapter.GetTables();

        }

        public SqlView GetView(string schema, string name)
        {
            return _adapter.GetView(schema, name);
        }

        public List<SqlView> GetViews()
        {
            return _adapter.GetViews();
        }

        public SqlFunction GetFunction(string schema, string name)
        {
            return _adapter.GetFunction(schema, name);

        }

        public List<SqlFunction> GetFunctions()
        {
            return _adapter.GetFunctions();
        }

        public void CreateTable(SqlTable table)
        {
            _adapter.CreateTable(table);
        }

        public void CreateFunction(SqlFunction function)
        {
            _adapter.CreateFunction(function);
        }

        public void CreateView(SqlView view, SqlSelectQuery query)
        {
            _adapter.CreateView(view, query);
        }

        public void RemoveTable(string scheme, string name)
        {
            _adapter.RemoveTable(scheme, name);
        }

        public void CreateColumn(SqlColumn col)
        {
            _adapter.CreateColumn(col);
        }

        public void RemoveColumn(SqlColumn col)
        {
            _adapter.RemoveColumn(col);
        }

        public void RenameColumn(SqlColumn col, string oldName)
        {
            _adapter.RenameColumn(col, oldName);
        }

        public void CreateForeignKey(SqlForeignKey key)
        {
            _adapter.CreateForeignKey(key);
        }

        public void RemoveForeignKey(SqlForeignKey key)
        {
            _adapter.RemoveForeignKey(key);
        }

        public void CreateIndex(SqlIndex index)
        {
            _adapter.CreateIndex(index);
        }

        public void RemoveIndex(SqlIndex index)
        {
            _adapter.RemoveIndex(index);
        }

        public void RemoveFunction(SqlFunction function)
        {
            _adapter.RemoveFunction(function);
        }

        public void RemoveView(SqlView view)
        {
            _adapter.RemoveView(view);
        }

        public SqlSelectResult Select(SqlUnionQuery query)
        {
            return _adapter.Select(query);
        }

        private void Close()
        {
            // The connection is kept from construction, because a finished transaction no longer reports it.
            if (_connection is { State: ConnectionState.Open })
            {
                _connection.Close();
            }

            // Raised whether or not a connection was open to close, and only after the close
            // attempt.
            OnClose?.Invoke();
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Reads Transaction, which is null after Commit or Rollback, so disposing a finished
        /// transaction does nothing. Otherwise it only closes the connection: it neither calls
        /// Rollback nor raises OnClose.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing && Transaction?.Connection != null && Transaction.Connection.State != ConnectionState.Closed)
            {
                Transaction.Connection.Close();
            }
        }
        #endregion
    }
}
