/*
 * Keeps one SQL Server connection and one transaction per managed thread, keyed by thread id in
 * two dictionaries guarded by a single lock. Connections are built from whatever string
 * SetConnectionString last stored. Changing that string closes every tracked connection, forgets
 * every transaction and clears the client's pools. Other members build SqlClient connection-string
 * builders with pooling and multiple active result sets forced on, extract connection details from
 * them, or wrap a string for Entity Framework.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Core.EntityClient;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;

using Dalritor.Core.Sql;

namespace Dalritor.Core.QueryBuilder.SQLServer
{
    public class SqlServerDbConnection : IDbConnectionManager, IDisposable
    {
        #region Constructors
        public SqlServerDbConnection()
        {
            _transactionLock = new object();
            _transactionConnections = new Dictionary<int, Tuple<DbConnection, int>>();
            _transactions = new Dictionary<int, DbTransaction>();
        }
        #endregion

        #region Public Members
        public DbConnection Connection
        {
            get
            {
                // Keying by managed thread id means each thread sees its own connection, so work
                // that resumes on another thread gets a different connection.
                int threadId = Thread.CurrentThread.ManagedThreadId;
                Tuple<DbConnection, int> transactionItem;

                lock (_transactionLock)
                {
                    if (!_transactionConnections.TryGetValue(threadId, out transactionItem))
                    {
                        // The connection is created unopened, and the entry stays until
                        // CloseAllConnections empties the map. The second tuple value starts at 0.
                        transactionItem = Tuple.Create(GetConnection(_connectionString), 0);
                        _transactionConnections.Add(threadId, transactionItem);
                    }
                }

                return transactionItem.Item1;
            }
        }

        /// <summary>
        /// Reads Connect Timeout from the stored string, so "Connect Timeout=30" yields 30, and a
        /// string without it yields the builder default of 15.
        /// </summary>
        public int SqlCommandTimeout => (GetConnectionStringBuilder(_connectionString) as
                                            SqlConnectionStringBuilder).ConnectTimeout;

        public DbTransaction CurrentTransaction
        {
            get
            {
                // This takes _transactionLock, so CloseAllConnections clearing the map is
                // serialized with these accessors.
                lock (_transactionLock)
                {
                    if (_transactions.TryGetValue(Thread.CurrentThread.ManagedThreadId, out DbTransaction dbTransaction))
                    {
                        return dbTransaction;
                    }
                }

                return null;
            }
            // Assigning null stores a null entry rather than removing it, and the getter returns
            // null in both cases.
            set
            {
                lock (_transactionLock)
                {
                    _transactions[Thread.CurrentThread.ManagedThreadId] = value;
                }
            }
        }

        /// <summary>
        /// Each call returns a new connection that is not recorded in the per-thread map, so
        /// CloseAllConnections never touches it and the caller owns it.
        /// </summary>
        public DbConnection GetConnectionForUsings()
        {
            return GetConnection(_connectionString);
        }

        public string GetConnectionString()
        {
            return _connectionString;
        }

        public void SetConnectionString(string connectionString)
        {
            // An unchanged string keeps existing connections and pools alive.
            if (_connectionString == connectionString)
            {
                return;
            }

            lock (_transactionLock)
            {
                _connectionString = connectionString;

                // This re-enters _transactionLock, which is allowed because C# locks are reentrant
                // for the owning thread.
                CloseAllConnections();
                ClearAllPools();
            }
        }

        public void CloseAllConnections()
        {
            lock (_transactionLock)
            {
                // After closing, both maps are emptied, so the next Connection read on any thread
                // creates a fresh connection from the current string.
                foreach (Tuple<DbConnection, int> tuple in _transactionConnections.Values.Where(v => v.Item1 != null))
                {
                    tuple.Item1.Close();
                }

                _transactionConnections.Clear();
                _transactions.Clear();
            }
        }

        #region Dispose via DI (StructureMap)
        /// <summary>
        /// Closes every tracked per-thread connection through CloseAllConnections.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        } 
        #endregion

        public DbConnectionStringBuilder ConnectionStringBuilder => new SqlConnectionStringBuilder();

        public DbConnectionStringBuilder GetConnectionStringBuilder(string connectionString)
        {
            // Pooling and MARS are forced on whatever the input says, so "Data
            // Source=x;Pooling=false" comes back with Pooling=true.
            return new SqlConnectionStringBuilder(connectionString)
                   {
                       Pooling = true,
                       MultipleActiveResultSets = true
                   };
        }

        public ConnectionInfo GetConnectionInfo(DbConnectionStringBuilder connectionStringBuilder)
        {
            SqlConnectionStringBuilder sqlConnectionStringBuilder = connectionStringBuilder as SqlConnectionStringBuilder;
            // Any builder that is not a SqlConnectionStringBuilder yields null instead of
            // throwing.
            return sqlConnectionStringBuilder != null
                       ? new ConnectionInfo(sqlConnectionStringBuilder.DataSource, sqlConnectionStringBuilder.InitialCatalog,
                                            sqlConnectionStringBuilder.UserID, sqlConnectionStringBuilder.Password,
                                            sqlConnectionStringBuilder.IntegratedSecurity, sqlConnectionStringBuilder.ConnectTimeout)
                       : null;
        }
        #endregion

        #region Private Members
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                CloseAllConnections();
            }
        }

        private DbConnection GetConnection(string connectionString)
        {
            return new SqlConnection(connectionString);
        }

        private void ClearAllPools()
        {
            // This clears pools for every SqlConnection in the process, not only those created
            // here.
            SqlConnection.ClearAllPools();
        }

        public string GetEfConnectionString(string connectionString)
        {
            // Entity connections are a slimmed down version of traditional ADO connection strings
            // A specific provider's connection string is contained in the ProviderConnectionString property and
            // the name/location of the metadata resources is specified in the metadata property.
            EntityConnectionStringBuilder efEntityConnectionString = new EntityConnectionStringBuilder
                                                                     {
                                                                         Provider = "System.Data.SqlClient"
                                                                     };

            // Any Application Name in the given string is replaced.
            SqlConnectionStringBuilder providerConnection = new SqlConnectionStringBuilder(connectionString)
                                                            {
                                                                ApplicationName = "Dalritor with EF"
                                                            };

            // Convert to string for appending to Provider connection string for EF model.
            efEntityConnectionString.ProviderConnectionString = providerConnection.ToString();

            // Sets the Metadata properties to *, which means "look for any metadata resources embedded in the assembly".
            efEntityConnectionString.Metadata = "res://*/DataStruct.DAL.DboModel.csdl|res://*/DataStruct.DAL.DboModel.ssdl|res://*/DataStruct.DAL.DboModel.msl";

            return efEntityConnectionString.ToString();
        }
        #endregion

        #region Private Fields
        /// <summary>
        /// Guards both dictionaries and the connection-string swap, so readers never see a
        /// half-cleared state.
        /// </summary>
        readonly object _transactionLock;
        /// <summary>
        /// Maps thread id to that thread's connection plus a counter created as 0.
        /// </summary>
        readonly Dictionary<int, Tuple<DbConnection, int>> _transactionConnections;
        readonly Dictionary<int, DbTransaction> _transactions;
        /// <summary>
        /// Null until SetConnectionString is first called.
        /// </summary>
        string _connectionString;
        #endregion
    }
}
