/*
 * Derived dialects supply the SQL text and the raw execution. Each query or DDL method here writes
 * its text through an abstract Write method and hands it to ExecuteQuery, ExecuteNonQuery or
 * Select. The catalogue dictionaries are filled by the dialect's Get methods on first use and are
 * keyed by "scheme.name" or "scheme.table.name" strings. The create and remove methods update
 * those keys only after their statement has run, so a statement that throws leaves the caches as
 * they were. Transactions are held per thread and nest by counting, while the long-name map and
 * the server clock offset are loaded once and kept for the life of the adapter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using Dalritor.Core.Common;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.QueryBuilder.Schema;

namespace Dalritor.Core.QueryBuilder
{
    /// <summary>
    /// Dialect-independent part of a database adapter: the schema catalogue with its caches, the
    /// DDL steps (the dialect writes the text, this class runs it and keeps the caches in step),
    /// the execution of built queries, transactions and the mapping of long names to short ones.
    /// </summary>
    public abstract class SqlAdapter : ISqlAdapter
    {
        /// <summary>
        /// Each thread sees only its own open transaction, so OpenTransaction on another thread
        /// starts a separate database transaction.
        /// </summary>
        private readonly ThreadLocal<SqlTransaction> _transaction = new ThreadLocal<SqlTransaction>();
        /// <summary>
        /// Guards the loading of the long-name map and every addition to it.
        /// </summary>
        private readonly object _longNamesLock = new object();
        /// <summary>
        /// Stays null until the first over-long name is mapped, and is then filled by the dialect's
        /// LoadLongToShortNamesMap.
        /// </summary>
        private Dictionary<string, string> _longToShortNamesMap;
        private bool _versionConstantsInitialized;
        /// <summary>
        /// The server clock minus the local clock, measured on the first GetServerDateTime call;
        /// Refresh does not reset it.
        /// </summary>
        private TimeSpan? _serverTimeOffset;

        protected SqlAdapter(IDbConnectionManager dbConnectionManager)
        {
            // The manager supplies the connection and its connection string, and holds the
            // database transaction that is currently open.
            ConnectionManager = dbConnectionManager;
        }

        #region Connection and transaction

        public IDbConnectionManager ConnectionManager { get; }

        protected string ConnectionString => ConnectionManager.GetConnectionString();

        /// <summary>
        /// The transaction opened by OpenTransaction on the current thread, or null.
        /// </summary>
        protected SqlTransaction Transaction => _transaction.Value;

        /// <summary>
        /// The connection is cast directly, so a T that does not match the manager's connection
        /// type throws InvalidCastException.
        /// </summary>
        public T GetConnection<T>() where T : DbConnection
        {
            // The version-dependent constants are read once, on the first request for a connection.
            if (!_versionConstantsInitialized)
            {
                // The flag is set before the call, so initialization runs at most once, even if it
                // throws. A GetConnection call made from inside the initializer does not start it
                // again.
                _versionConstantsInitialized = true;
                InitializeVersionDependedConstants();
            }

            return (T)ConnectionManager.Connection;
        }

        /// <summary>
        /// A second call on the same thread joins the open transaction; each call must be matched
        /// by one Commit, and only the outermost Commit reaches the database.
        /// </summary>
        public SqlTransaction OpenTransaction()
        {
            var current = _transaction.Value;
            // A slot whose object no longer holds a database transaction is not joined; a new
            // transaction is begun instead.
            if (current?.Transaction != null)
            {
                // Raises the nesting count, so the matching Commit of this call does not end the
                // outer transaction.
                current.Increment();
                return current;
            }

            var connection = GetConnection<DbConnection>();
            // The manager's connection may already be open, for example when a query left it open,
            // so it is opened only when needed.
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
            }

            // Snapshot isolation is used when the dialect reports that the database allows it;
            // otherwise ReadCommitted is used.
            var dbTransaction = connection.BeginTransaction(IsShapshotIsolationEnabled() ? IsolationLevel.Snapshot : IsolationLevel.ReadCommitted);
            // The manager exposes this as CurrentTransaction until the OnClose handler below
            // clears it.
            ConnectionManager.CurrentTransaction = dbTransaction;
            var transaction = new SqlTransaction(this, dbTransaction);
            // When the transaction closes, both records of it are cleared, so the next
            // OpenTransaction begins a fresh database transaction.
            transaction.OnClose += () =>
            {
                _transaction.Value = null;
                ConnectionManager.CurrentTransaction = null;
            };
            _transaction.Value = transaction;
            return transaction;
        }

        /// <summary>
        /// Called at most once, from the first GetConnection.
        /// </summary>
        protected abstract void InitializeVersionDependedConstants();

        protected abstract DbConnection CreateConnection();

        protected abstract DbCommand GetCommand(string sql, DbConnection connection);

        protected abstract void AddParameter(DbCommand command, string paramName, object paramValue, string typeName);

        protected abstract bool IsShapshotIsolationEnabled();

        #endregion

        #region Execution

        /// <summary>
        /// The dialect's translation of a provider DbException into an exception for callers, using
        /// the given message.
        /// </summary>
        public abstract Exception GetExceptionDependsOnSqlException(DbException internalException, string message);

        public abstract object ExecuteNonQuery(string query);

        protected abstract object ExecuteNonQuery(string query, IEnumerable<SqlStoredProcedureParameter> parameters);

        public abstract DataTable ExecuteQueryToDatatable(string query);

        public abstract DataTable ExecuteQueryToDatatable(string query, IEnumerable<SqlStoredProcedureParameter> parameters);

        public abstract DataSet ExecuteQueryToDataSet(string query);

        public abstract DataSet ExecuteQueryToDataSet(string query, IEnumerable<SqlStoredProcedureParameter> parameters);

        public abstract void ExecuteQuery(string query, IEnumerable<SqlStoredProcedureParameter> parameters);

        public void ExecuteQuery(string query)
        {
            // An empty list is passed instead of null, so the dialect can enumerate the parameters
            // without checking for null.
            ExecuteQuery(query, new List<SqlStoredProcedureParameter>(0));
        }

        protected abstract SqlSelectResult Select(string query, IEnumerable<SqlStoredProcedureParameter> parameters);

        public SqlSelectResult Select(string query)
        {
            return Select(query, new List<SqlStoredProcedureParameter>(0));
        }

        public abstract SqlSelectResult Select(SqlSelectQuery query);

        public abstract SqlSelectResult Select(IEnumerable<SqlSelectQuery> queries);

        public SqlSelectResult Select(SqlUnionQuery query)
        {
            // The union query is written to text here; its own parameter list is passed along with
            // that text.
            return Select(Write(query), query.Parameters);
        }

        public bool Exists(SqlExistsQuery query)
        {
            // The cast makes the compiler choose the Write overload for select queries, not the
            // one for exists queries. The using block closes the reader, and it also closes the
            // connection when the query opened it.
            using (var result = Select(Write((SqlSelectQuery)query), query.Parameters))
            {
                // True when the query returns at least one row. Only the first row is read.
                return result.Reader.Read();
            }
        }

        public SqlSelectResult Insert(SqlInsertQuery query)
        {
            // This runs through Select, not ExecuteQuery, so the caller gets a reader over
            // whatever the statement returns. The caller must close or dispose that result.
            return Select(Write(query), query.Parameters);
        }

        public void Insert(SqlInsertFromQuery query)
        {
            ExecuteQuery(Write(query), query.Parameters);
        }

        public void Update(SqlUpdateQuery query)
        {
            ExecuteQuery(Write(query), query.Parameters);
        }

        public void Delete(SqlDeleteQuery query)
        {
            ExecuteQuery(Write(query), query.Parameters);
        }

        public void Delete(SqlDeleteStoredProcedure query)
        {
            ExecuteQuery(Write(query), query.Parameters);
        }

        protected abstract object GetScalarValue(string sql);

        /// <summary>
        /// A null or DBNull result gives the default value of T.
        /// </summary>
        protected T GetScalar<T>(string sql)
        {
            var value = GetScalarValue(sql);
            // A NULL from the database comes back as DBNull. Both NULL and DBNull give default(T);
            // for example, an empty max() read as DateTime gives DateTime.MinValue.
            if (value == null || value is DBNull)
            {
                return default(T);
            }

            // This is an unboxing cast, so T must match the boxed type exactly. A boxed int read
            // as long throws InvalidCastException.
            return (T)value;
        }

        public abstract void BulkCopy(DataTable table, string destinationTableName);

        public abstract void TruncateTable(SqlTable table);

        #endregion

        #region Schema catalogue

        /// <summary>
        /// A null dictionary means that part of the catalogue has not been loaded yet. The matching
        /// Get method must assign it.
        /// </summary>
        protected Dictionary<string, SqlTable> TablesDictionary { get; set; }
        protected Dictionary<string, SqlView> ViewsDictionary { get; set; }
        protected Dictionary<string, SqlFunction> FunctionsDictionary { get; set; }
        protected Dictionary<string, SqlStoredProcedure> StoredProcedureDictionary { get; set; }
        protected Dictionary<string, SqlIndex> IndexDictionary { get; set; }
        protected Dictionary<string, SqlForeignKey> ForeignKeysDictionary { get; set; }
        protected Dictionary<string, SqlPrimaryKey> PrimaryKeysDictionary { get; set; }
        protected Dictionary<string, SqlUserType> UserTypesDictionary { get; set; }
        protected Dictionary<string, SqlDefaultConstraint> DefaultConstraintsDictionary { get; set; }
        protected Dictionary<string, SqlUniqueConstraint> UniqueConstraintsDictionary { get; set; }

        // Each Get* of the dialect reads the catalogue and fills its dictionary; the properties
        // below read it on first use. Indexes, keys and constraints refer to tables, so the tables
        // are loaded first.
        public Dictionary<string, SqlTable> Tables
        {
            get
            {
                // The return value of GetTables is ignored. If the dialect does not assign
                // TablesDictionary, this property returns null.
                if (TablesDictionary == null) GetTables();
                return TablesDictionary;
            }
        }

        public Dictionary<string, SqlView> Views
        {
            get
            {
                if (ViewsDictionary == null) GetViews();
                return ViewsDictionary;
            }
        }

        public Dictionary<string, SqlFunction> Functions
        {
            get
            {
                if (FunctionsDictionary == null) GetFunctions();
                return FunctionsDictionary;
            }
        }

        public Dictionary<string, SqlStoredProcedure> Procedures
        {
            get
            {
                if (StoredProcedureDictionary == null) GetStoredProcedures();
                return StoredProcedureDictionary;
            }
        }

        public Dictionary<string, SqlIndex> Indexes
        {
            get
            {
                if (IndexDictionary == null)
                {
                    // Tables are loaded first only when they are not cached yet, so a cached table
                    // list is reused as it stands.
                    if (TablesDictionary == null) GetTables();
                    GetIndexes();
                }
                return IndexDictionary;
            }
        }

        public Dictionary<string, SqlForeignKey> ForeignKeys
        {
            get
            {
                if (ForeignKeysDictionary == null)
                {
                    if (TablesDictionary == null) GetTables();
                    GetForeignKeys();
                }
                return ForeignKeysDictionary;
            }
        }

        public Dictionary<string, SqlPrimaryKey> PrimaryKeys
        {
            get
            {
                if (PrimaryKeysDictionary == null)
                {
                    if (TablesDictionary == null) GetTables();
                    GetPrimaryKeys();
                }
                return PrimaryKeysDictionary;
            }
        }

        public Dictionary<string, SqlUserType> UserTypes
        {
            get
            {
                if (UserTypesDictionary == null) GetUserTypes();
                return UserTypesDictionary;
            }
        }

        public Dictionary<string, SqlDefaultConstraint> DefaultConstraints
        {
            get
            {
                if (DefaultConstraintsDictionary == null)
                {
                    if (TablesDictionary == null) GetTables();
                    GetDefaultConstraints();
                }
                return DefaultConstraintsDictionary;
            }
        }

        public Dictionary<string, SqlUniqueConstraint> UniqueConstraints
        {
            get
            {
                if (UniqueConstraintsDictionary == null)
                {
                    if (TablesDictionary == null) GetTables();
                    GetUniqueConstraints();
                }
                return UniqueConstraintsDictionary;
            }
        }

        /// <summary>
        /// Callers may use the public Get methods directly to read the catalogue again without the
        /// cache.
        /// </summary>
        public abstract IEnumerable<SqlTable> GetTables();
        public abstract List<SqlView> GetViews();
        public abstract List<SqlFunction> GetFunctions();
        protected abstract IEnumerable<SqlIndex> GetIndexes();
        protected abstract IEnumerable<SqlStoredProcedure> GetStoredProcedures();
        protected abstract IEnumerable<SqlForeignKey> GetForeignKeys();
        protected abstract IEnumerable<SqlPrimaryKey> GetPrimaryKeys();
        protected abstract IEnumerable<SqlUserType> GetUserTypes();
        protected abstract IEnumerable<SqlDefaultConstraint> GetDefaultConstraints();
        protected abstract IEnumerable<SqlUniqueConstraint> GetUniqueConstraints();

        /// <summary>
        /// Drops the cached catalogue; each part is read again on its next use.
        /// </summary>
        public void Refresh()
        {
            // Only the catalogue is dropped. The long-name map and the server clock offset are
            // kept.
            TablesDictionary = null;
            ViewsDictionary = null;
            FunctionsDictionary = null;
            StoredProcedureDictionary = null;
            IndexDictionary = null;
            ForeignKeysDictionary = null;
            PrimaryKeysDictionary = null;
            UserTypesDictionary = null;
            DefaultConstraintsDictionary = null;
            UniqueConstraintsDictionary = null;
        }

        public SqlTable GetTable(string schema, string name)
        {
            // The key joins schema and name with a dot: ("dbo", "Users") looks up "dbo.Users". An
            // unknown name gives null, and the first call loads the table catalogue.
            Tables.TryGetValue(schema + "." + name, out var table);
            return table;
        }

        public bool ContainsTable(string schema, string name)
        {
            return Tables.ContainsKey(schema + "." + name);
        }

        public SqlView GetView(string schema, string name)
        {
            Views.TryGetValue(schema + "." + name, out var view);
            return view;
        }

        public SqlFunction GetFunction(string schema, string name)
        {
            Functions.TryGetValue(schema + "." + name, out var function);
            return function;
        }

        public SqlIndex GetIndex(string schema, string tableName, string name)
        {
            // Indexes use a three-part key of schema, table and index name, the same key that
            // CreateIndex stores.
            Indexes.TryGetValue(schema + "." + tableName + "." + name, out var index);
            return index;
        }

        public abstract IEnumerable<string> GetIndexColumnsNames(string tableName, string indexName);

        #endregion

        #region DDL

        public void CreateTable(SqlTable table)
        {
            // Reading Tables after the statement loads the catalogue if it is not cached, and that
            // load may already hold the new table. The assignment then puts the given object in
            // its place.
            ExecuteNonQuery(WriteCreateTable(table));
            Tables[table.Scheme + "." + table.Name] = table;
        }

        public void CreateFunction(SqlFunction function)
        {
            ExecuteNonQuery(WriteCreateFunction(function));
            Functions[function.Scheme + "." + function.Name] = function;
        }

        public void CreateStoredProcedure(SqlStoredProcedure procedure)
        {
            ExecuteNonQuery(WriteCreateProcedure(procedure));
            Procedures[procedure.Scheme + "." + procedure.Name] = procedure;
        }

        public void CreateView(SqlView view, SqlQueryBase query)
        {
            ExecuteNonQuery(WriteCreateView(view, query));
            Views[view.Scheme + "." + view.Name] = view;
        }

        public void CreateColumn(SqlColumn col)
        {
            ExecuteNonQuery(WriteCreateColumn(col));
            // The column is added to its table's list only if the list does not contain it yet, so
            // it is not added twice.
            if (!col.Table.Columns.Contains(col))
            {
                col.Table.Columns.Add(col);
            }
        }

        public void CreateForeignKey(SqlForeignKey key)
        {
            ExecuteNonQuery(WriteCreateForeignKey(key));
            // The key uses the table of the referencing column, ColumnFrom, and not the referenced
            // one.
            ForeignKeys[key.ColumnFrom.Table.Scheme + "." + key.ColumnFrom.Table.Name + "." + key.Name] = key;
        }

        public void CreatePrimaryKey(SqlPrimaryKey key)
        {
            ExecuteNonQuery(WriteCreatePrimaryKey(key));
            // The key holds no key name, so each table has one cached primary key; a new one
            // replaces the old.
            PrimaryKeys[key.Table.Scheme + "." + key.Table.Name] = key;
        }

        public void CreateIndex(SqlIndex index)
        {
            ExecuteNonQuery(WriteCreateIndex(index));
            // The key uses the index's own Scheme with the table name, matching GetIndex and
            // RemoveIndex.
            Indexes[index.Scheme + "." + index.Table.Name + "." + index.Name] = index;
        }

        public void AddIndexProperty(SqlIndex index, string name, string value)
        {
            // Only the statement runs; the cached index object is not changed.
            ExecuteNonQuery(WriteAddIndexProperty(index, name, value));
        }

        public void CreateDefaultConstraint(SqlDefaultConstraint constraint)
        {
            ExecuteNonQuery(WriteDefaultConstraint(constraint));
            // The key ends with the column name, not the constraint name, so each column has one
            // cached default constraint.
            DefaultConstraints[constraint.Table.Scheme + "." + constraint.Table.Name + "." + constraint.Column.Name] = constraint;
        }

        public void CreateUniqueConstraint(SqlUniqueConstraint constraint)
        {
            ExecuteNonQuery(WriteUniqueConstraint(constraint));
            UniqueConstraints[constraint.Table.Scheme + "." + constraint.Table.Name + "." + constraint.Name] = constraint;
        }

        public void CreateUserType(SqlUserType userType)
        {
            ExecuteNonQuery(WriteCreateUserType(userType));
            UserTypes[userType.Scheme + "." + userType.Name] = userType;
        }

        public void RemoveTable(string scheme, string name)
        {
            ExecuteNonQuery(WriteRemoveTable(scheme, name));
            // The null-conditional skips an unloaded cache rather than loading the catalogue only
            // to remove one entry. Cached indexes, keys and constraints of this table are left in
            // place.
            TablesDictionary?.Remove(scheme + "." + name);
        }

        public void RemoveTable(SqlTable table)
        {
            RemoveTable(table.Scheme, table.Name);
        }

        public void MoveTableToScheme(SqlTable table, string newScheme, string newName)
        {
            ExecuteNonQuery(WriteMoveTableToScheme(table.Scheme, table.Name, newScheme, newName));
            // The old key must be removed before Scheme and Name change, because the key is built
            // from them.
            TablesDictionary?.Remove(table.Scheme + "." + table.Name);
            table.Scheme = newScheme;
            table.Name = newName;
            // The moved table is added back under its new key only when the cache is loaded. An
            // unloaded cache picks it up on its next load.
            if (TablesDictionary != null)
            {
                TablesDictionary[newScheme + "." + newName] = table;
            }
        }

        public void RemoveForeignKey(SqlForeignKey key)
        {
            ExecuteNonQuery(WriteRemoveForeignKey(key));
            ForeignKeysDictionary?.Remove(key.ColumnFrom.Table.Scheme + "." + key.ColumnFrom.Table.Name + "." + key.Name);
        }

        public void RemovePrimaryKey(SqlPrimaryKey key)
        {
            ExecuteNonQuery(WriteRemovePrimaryKey(key));
            PrimaryKeysDictionary?.Remove(key.Table.Scheme + "." + key.Table.Name);
        }

        public void RemoveIndex(SqlIndex index)
        {
            ExecuteNonQuery(WriteRemoveIndex(index));
            IndexDictionary?.Remove(index.Scheme + "." + index.Table.Name + "." + index.Name);
        }

        public void RemoveFunction(SqlFunction function)
        {
            ExecuteNonQuery(WriteRemoveFunction(function));
            FunctionsDictionary?.Remove(function.Scheme + "." + function.Name);
        }

        public void RemoveProcedure(SqlStoredProcedure procedure)
        {
            ExecuteNonQuery(WriteRemoveProcedure(procedure));
            StoredProcedureDictionary?.Remove(procedure.Scheme + "." + procedure.Name);
        }

        public void RemoveView(SqlView view)
        {
            ExecuteNonQuery(WriteRemoveView(view));
            ViewsDictionary?.Remove(view.Scheme + "." + view.Name);
        }

        public void RemoveUserType(SqlUserType userType)
        {
            ExecuteNonQuery(WriteRemoveUserType(userType));
            UserTypesDictionary?.Remove(userType.Scheme + "." + userType.Name);
        }

        public void RemoveDefaultConstraint(SqlDefaultConstraint index)
        {
            ExecuteNonQuery(WriteRemoveDefaultConstraint(index));
            // The key is built from the column name, the same key that CreateDefaultConstraint
            // stores.
            DefaultConstraintsDictionary?.Remove(index.Table.Scheme + "." + index.Table.Name + "." + index.Column.Name);
        }

        public void RemoveUniqueConstraint(SqlUniqueConstraint index)
        {
            ExecuteNonQuery(WriteRemoveUniqueConstraint(index));
            UniqueConstraintsDictionary?.Remove(index.Table.Scheme + "." + index.Table.Name + "." + index.Name);
        }

        public void RemoveColumn(SqlColumn col)
        {
            ExecuteNonQuery(WriteRemoveColumn(col));
            // A column with no table is dropped from the database only; no cached list is touched.
            col.Table?.Columns.Remove(col);
        }

        public void RenameColumn(SqlColumn col, string oldName)
        {
            // Only the statement runs. The column object and the caches are not changed here.
            ExecuteNonQuery(WriteRenameColumn(col, oldName));
        }

        public void ChangeColumnType(SqlColumn col)
        {
            ExecuteNonQuery(WriteChangeColumnType(col));
        }

        protected abstract string WriteCreateTable(SqlTable table);
        protected abstract string WriteCreateFunction(SqlFunction function);
        protected abstract string WriteCreateProcedure(SqlStoredProcedure procedure);
        protected abstract string WriteCreateView(SqlView view, SqlQueryBase query);
        protected abstract string WriteCreatePrimaryKey(SqlPrimaryKey key);
        protected abstract string WriteCreateColumn(SqlColumn col);
        protected abstract string WriteCreateIndex(SqlIndex index);
        protected abstract string WriteAddIndexProperty(SqlIndex index, string name, string value);
        protected abstract string WriteCreateForeignKey(SqlForeignKey key);
        protected abstract string WriteUniqueConstraint(SqlUniqueConstraint constraint);
        protected abstract string WriteCreateUserType(SqlUserType userType);
        protected abstract string WriteDefaultConstraint(SqlDefaultConstraint constraint);
        protected abstract string WriteRemoveTable(string scheme, string name);
        protected abstract string WriteMoveTableToScheme(string scheme, string name, string newScheme, string newName);
        protected abstract string WriteRemoveIndex(SqlIndex index);
        protected abstract string WriteRemoveForeignKey(SqlForeignKey key);
        protected abstract string WriteRemovePrimaryKey(SqlPrimaryKey key);
        protected abstract string WriteRemoveUniqueConstraint(SqlUniqueConstraint index);
        protected abstract string WriteRemoveDefaultConstraint(SqlDefaultConstraint index);
        protected abstract string WriteRemoveUserType(SqlUserType userType);
        protected abstract string WriteRemoveProcedure(SqlStoredProcedure procedure);
        protected abstract string WriteRemoveFunction(SqlFunction function);
        protected abstract string WriteRemoveView(SqlView view);
        protected abstract string WriteRemoveColumn(SqlColumn col);
        protected abstract string WriteRenameColumn(SqlColumn col, string oldName);
        protected abstract string WriteChangeColumnType(SqlColumn col);

        #endregion

        #region Names

        public string GetFullPath(params SqlIdentifier[] idsToJoin)
        {
            // Each identifier writes itself through this adapter, and the parts are joined with
            // dots.
            return string.Join(".", idsToJoin.Select(id => id.Write(this)));
        }

        public string GetFullPath(params string[] dbIdentifiers)
        {
            // Each part is wrapped in double quotes: ("dbo", "Users") gives "dbo"."Users".
            return string.Join(".", dbIdentifiers.Select(GetQuotedObjectName));
        }

        public string GetFullPath(SqlTable table)
        {
            return GetFullPath(table.Scheme, table.Name);
        }

        public abstract int GetSqlNameMaxLength();

        public abstract int GetTempTableNameMaxLength();

        protected abstract void LoadLongToShortNamesMap(Dictionary<string, string> longToShortNamesMap);

        protected abstract void AddNewLongToShortNameMapping(string name, string shortName);

        /// <summary>
        /// A name within the server limit is returned as it is. A longer one gets a short name made
        /// of the prefix and a new GUID; the pair is stored, so the same long name always maps to
        /// the same short name.
        /// </summary>
        public string CreateOrGetMappingIfNameIsLong(string name, string shortNamePrefix = "")
        {
            // Null and names within the limit are returned before the lock is taken, so short
            // names never touch the map or the store.
            if (name == null || name.Length <= GetSqlNameMaxLength())
            {
                return name;
            }

            // Loading, lookup and addition share one lock, so two threads that pass the same new
            // long name get the same short name, and only one mapping is stored.
            lock (_longNamesLock)
            {
                if (_longToShortNamesMap == null)
                {
                    var map = new Dictionary<string, string>();
                    // The map is filled in a local variable and assigned only after the load
                    // returns. A load that throws leaves the field null, so the next call loads
                    // again.
                    LoadLongToShortNamesMap(map);
                    _longToShortNamesMap = map;
                }

                if (_longToShortNamesMap.TryGetValue(name, out var shortName))
                {
                    return shortName;
                }

                // A null prefix counts as empty. The "N" format gives 32 hex digits with no
                // hyphens, so a prefix of "IX_" gives a 35-character name.
                shortName = (shortNamePrefix ?? "") + Guid.NewGuid().ToString("N");
                // The mapping is stored before it is cached. If storing throws, the map in memory
                // is not changed.
                AddNewLongToShortNameMapping(name, shortName);
                _longToShortNamesMap.Add(name, shortName);
                return shortName;
            }
        }

        protected abstract string GetIndexDescription(string indexName);

        /// <summary>
        /// The text shown when a unique index is violated: the description stored with the index.
        /// </summary>
        public string GetDuplicateKeyMessage(string indexName)
        {
            return GetIndexDescription(indexName);
        }

        #endregion

        #region Server values

        public abstract bool IsDebugDB { get; }

        public abstract int MaxIndexLength { get; }

        public abstract DateTime InternalGetServerDate();

        /// <summary>
        /// The server clock is read once; later calls add the same offset to the local clock.
        /// </summary>
        public DateTime GetServerDateTime()
        {
            if (_serverTimeOffset == null)
            {
                // The server date is read before DateTime.Now is taken. Example: server 12:00:05
                // and local 12:00:00 give an offset of +5 s, so a later local time of 13:00:00
                // returns 13:00:05.
                _serverTimeOffset = InternalGetServerDate() - DateTime.Now;
            }

            return DateTime.Now + _serverTimeOffset.Value;
        }

        public DateTime? GetDBSyncTime()
        {
            // When there are no rows, max() gives NULL. GetScalar turns that into
            // default(DateTime), which is reported as null below.
            var syncTime = GetScalar<DateTime>("SELECT max(LastSync) FROM Activity");
            return syncTime == default(DateTime) ? (DateTime?)null : syncTime;
        }

        public abstract DateTime? GetDbSyncTimeForNode(int nodeCode);

        public abstract string GetEntityTypeName(object id);

        public abstract int GetNextNumber(string entityTypeName, IUniqueIdentifier parentEntityGuid);

        public abstract int GetCurrentNumber(string entityTypeName, IUniqueIdentifier parentEntityGuid);

        public abstract void SetCurrentNumber(string entityTypeName, IUniqueIdentifier parentEntityGuid, int number);

        public abstract string GetUidString(IUniqueIdentifier id);

        public abstract string GetScriptNameForSqlType(SqlDataTypes type, long length = 8001L, int precision = 12, int scale = 6, int datetimePrecision = 7);

        public abstract SqlDataTypes GetTypeFromName(string typeName, int lenght = 0, int precision = 0, int scale = 0);

        public abstract bool GetSqlOctetLengthForNetType(Type netType, out int length);

        public abstract SqlStatement GetInsertUpdatePrecondition();

        public abstract SqlStatement GetInsertUpdatePostcondition();

        #endregion

        #region Query building

        public SqlSelectQuery SelectFields(params string[] columnNames)
        {
            // Each name becomes a column object built from that name alone, in the order given.
            return new SqlSelectQuery
            {
                Columns = columnNames.Select(name => (SqlStatement)new SqlAliasableObject(name)).ToList()
            };
        }

        public SqlSelectQuery SelectAliased(params SqlStatement[] columns)
        {
            return new SqlSelectQuery
            {
                Columns = columns.ToList()
            };
        }

        #endregion

        #region ISqlWriter

        /// <summary>
        /// The word written between a table and its alias in FROM.
        /// </summary>
        protected abstract string SplitWordBetbeenTableAndAlias { get; }

        protected abstract string GetOperatorText(SqlRelationOperators op);

        protected abstract string GetTableNameWithAlias(SqlAliasableObject table);

        /// <summary>
        /// The alias of a selected column, as it follows the column; empty when it has none.
        /// </summary>
        protected string GetAliasInSqlQuery(SqlAliasableObject aliasableObject)
        {
            // A null, empty or whitespace alias gives an empty string; any other alias is quoted.
            return string.IsNullOrWhiteSpace(aliasableObject.Alias) ? "" : GetQuotedObjectName(aliasableObject.Alias);
        }

        public string GetQuotedObjectName(string name)
        {
            // Wraps the name in double quotes as given: "Users" becomes "Users" with quotes around
            // it.
            return "\"" + name + "\"";
        }

        public string GetTableAliasInSqlRepresentation(string tableAlias)
        {
            return GetQuotedObjectName(tableAlias);
        }

        public string GetConstantName(string constant)
        {
            // Writes a Unicode string literal: "abc" becomes N'abc'.
            return "N'" + constant + "'";
        }

        public abstract string CreateVariable(string name);

        /// <summary>
        /// The compiler picks an overload by the static type of the argument, so a derived query
        /// must be cast to reach a different overload, as Exists does.
        /// </summary>
        public abstract string Write(SqlStoredProcedureParameter param);
        public abstract string Write(SqlInsertQuery query);
        public abstract string Write(SqlInsertFromQuery query);
        public abstract string Write(SqlSelectQuery query);
        public abstract string Write(SqlUnionQuery unionQuery);
        public abstract string Write(SqlUnionSimpleQuery unionQuery);
        public abstract string Write(SqlExistsQuery existsQuery);
        public abstract string Write(SqlUpdateQuery updateQuery);
        public abstract string Write(SqlDeleteQuery deleteQuery);
        public abstract string Write(SqlDeleteStoredProcedure deleteQuery);
        public abstract string Write(SqlConditionBase condition);
        public abstract string Write(SqlOperation operation);
        public abstract string Write(SqlFromClause from);
        public abstract string Write(SqlReturnStatement returnStatement);
        public abstract string Write(SqlRowNumberFunction rowNumberFunction);
        public abstract string Write(SqlFromTable fromTable);
        public abstract string Write(SqlJoin join);
        public abstract string Write(SqlStatement sqlObject);
        public abstract string Write(SqlIfFunction function);
        public abstract string Write(SqlLowerFunction function);
        public abstract string Write(SqlUpperFunction function);
        public abstract string Write(SqlAssigment assigment);
        public abstract string Write(SqlDataTypes dataType);
        public abstract string Write(SqlFunctionCall functionCall);
        public abstract string Write(SqlSimpleSelect simpleSelect);
        public abstract string Write(SqlAliasableObject aliasableObject);
        public abstract string Write(SqlConvertFunction function);
        public abstract string Write(SqlCastFunction function);
        public abstract string Write(SqlAggregateColumn column);
        public abstract string Write(SqlComment comment);
        public abstract string Write(SqlConstantArray constantArray);
        public abstract string Write(SqlDeclareStatement declareStatement);
        public abstract string Write(SqlLeftFunction leftFunction);
        public abstract string Write(SqlRightFunction rightFunction);
        public abstract string Write(SqlFormatFunction formatFunction);
        public abstract string Write(SqlTrimRightFunction trimRightFunction);
        public abstract string Write(SqlSubstringFunction substringFunction);
        public abstract string Write(SqlSignFunction signFunction);
        public abstract string Write(SqlRoundFunction roundFunction);
        public abstract string Write(SqlPowerFunction powerFunction);
        public abstract string Write(SqlMinFunction minFunction);
        public abstract string Write(SqlMaxFunction maxFunction);
        public abstract string Write(SqlAbsFunction absFunction);
        public abstract string Write(SqlCharIndexFunction charIndexFunction);
        public abstract string Write(SqlDatePartFunction datePartFunction);
        public abstract string Write(SqlDayFunction dayFunction);
        public abstract string Write(SqlYearFunction yearFunction);
        public abstract string Write(SqlMonthFunction monthFunction);
        public abstract string Write(SqlDateDiffFunction dateDiffFunction);
        public abstract string Write(SqlDateAddFunction dateAddFunction);
        public abstract string Write(SqlWorkDaysDiffFunction workDaysDiffFunction);
        public abstract string Write(SqlWorkDaysAddFunction workDaysAddFunction);
        public abstract string Write(SqlDateFirstLastFunction firstLastFunction);
        public abstract string Write(SqlGetDateFunction getDateFunction);
        public abstract string Write(SqlGetUtcDateFunction getUtcDateFunction);
        public abstract string Write(SqlLengthFunction function);
        public abstract string Write(SqlConcatFunction function);
        public abstract string Write(SqlNullIfFunction function);
        public abstract string Write(SqlIsNullFunction function);

        #endregion
    }
}
