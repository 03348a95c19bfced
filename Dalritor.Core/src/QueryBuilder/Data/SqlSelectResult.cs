using System;
using System.Data;
using System.Data.Common;

namespace Dalritor.Core.QueryBuilder.Data
{
    /// <summary>
    /// The reader of an executed query. The connection is given only when the query opened it, so
    /// closing the result closes that connection too and leaves a caller-owned one open.
    /// </summary>
    public class SqlSelectResult : IDisposable
    {
        private readonly DbConnection _connection;

        public SqlSelectResult(DbConnection connection, DbDataReader reader)
        {
            _connection = connection;
            Reader = reader;
        }

        public DbDataReader Reader { get; }

        public void Close()
        {
            if (Reader != null && !Reader.IsClosed)
            {
                Reader.Close();
            }

            _connection?.Close();
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Reads every remaining row into a table and closes the result.
        /// </summary>
        public DataTable GetDataTable()
        {
            var table = new DataTable();
            table.Load(Reader);
            Close();
            return table;
        }
    }
}
