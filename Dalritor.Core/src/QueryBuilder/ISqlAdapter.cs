/*
 * Declares a database adapter that joins the members of IDbExecutor and ISqlWriter with schema
 * work: string-keyed dictionaries of tables, views, functions, procedures, indexes, keys, user
 * types and constraints, lookups by schema and name, and create, remove and alter operations for
 * each object kind. It also covers transactions, raw and parameterized queries returning a
 * DataTable, a DataSet or a select result, server and sync times, per-entity-type numbering,
 * long-name mapping and bulk loading.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Dalritor.Core.Common;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.QueryBuilder.Schema;

namespace Dalritor.Core.QueryBuilder
{
    public interface ISqlAdapter : IDbExecutor, ISqlWriter
    {
        IDbConnectionManager ConnectionManager { get; }
        Dictionary<string, SqlTable> Tables { get; }
        Dictionary<string, SqlView> Views { get; }
        Dictionary<string, SqlFunction> Functions { get; }
        Dictionary<string, SqlStoredProcedure> Procedures { get; }
        Dictionary<string, SqlIndex> Indexes { get; }
        Dictionary<string, SqlForeignKey> ForeignKeys { get; }
        Dictionary<string, SqlPrimaryKey> PrimaryKeys { get; }
        Dictionary<string, SqlUserType> UserTypes { get; }
        Dictionary<string, SqlDefaultConstraint> DefaultConstraints { get; }
        Dictionary<string, SqlUniqueConstraint> UniqueConstraints { get; }
        
        bool IsDebugDB { get; }

        int MaxIndexLength { get; }

        /// <summary>
        /// Returns the translated exception rather than throwing it, so the caller must throw the
        /// result itself.
        /// </summary>
        Exception GetExceptionDependsOnSqlException(DbException internalException, string message);

        string GetUidString(IUniqueIdentifier id);
        /// <summary>
        /// With three GetFullPath overloads, a call with no arguments matches both params forms
        /// equally and fails to compile as ambiguous, while string arguments bind to the string
        /// overload.
        /// </summary>
        string GetFullPath(params SqlIdentifier[] idsToJoin);
        string GetFullPath(params string[] dbIdentifiers);
        string GetFullPath(SqlTable table);
        SqlTransaction OpenTransaction();
        /// <summary>
        /// The constraint limits T to DbConnection subtypes, so callers can ask for a
        /// provider-specific connection class.
        /// </summary>
        T GetConnection<T>() where T : DbConnection;
        /// <summary>
        /// Omitted arguments default to length 8001, precision 12, scale 6 and datetime precision
        /// 7. Default values are compiled into each call site, so changing them here reaches
        /// callers only after they are rebuilt.
        /// </summary>
        string GetScriptNameForSqlType(SqlDataTypes type, long length = 8001L, int precision = 12, int scale = 6, int datetimePrecision = 7);

        object ExecuteNonQuery(string query);
        DataTable ExecuteQueryToDatatable(string query);
        DataTable ExecuteQueryToDatatable(string query, IEnumerable<SqlStoredProcedureParameter> parameters);
        DataSet ExecuteQueryToDataSet(string query);
        DataSet ExecuteQueryToDataSet(string query, IEnumerable<SqlStoredProcedureParameter> parameters);
        SqlSelectResult Select(string query);

        void Refresh();

        SqlTable GetTable(string schema, string name);
        bool ContainsTable(string schema, string name);
        IEnumerable<SqlTable> GetTables();
        SqlView GetView(string schema, string name);
        List<SqlView> GetViews();
        SqlFunction GetFunction(string schema, string name);
        List<SqlFunction> GetFunctions();
        SqlIndex GetIndex(string schema, string tableName, string name);

        void CreateTable(SqlTable table);
        void CreateFunction(SqlFunction function);
        void CreateStoredProcedure(SqlStoredProcedure procedure);
        void CreateView(SqlView view, SqlQueryBase query);
        void CreateColumn(SqlColumn col);
        void CreateForeignKey(SqlForeignKey key);
        void CreatePrimaryKey(SqlPrimaryKey key);
        void CreateIndex(SqlIndex index);
        void AddIndexProperty(SqlIndex index, string name, string value);
        void CreateDefaultConstraint(SqlDefaultConstraint constraint);
        void CreateUniqueConstraint(SqlUniqueConstraint constraint);
        void CreateUserType(SqlUserType userType);

        void RemoveTable(string scheme, string name);
        void RemoveTable(SqlTable table);

        void MoveTableToScheme(SqlTable table, string newScheme, string newName);

        void RemoveForeignKey(SqlForeignKey key);
        void RemovePrimaryKey(SqlPrimaryKey key);
        void RemoveIndex(SqlIndex index);
        void RemoveFunction(SqlFunction function);
        void RemoveProcedure(SqlStoredProcedure procedure);
        void RemoveView(SqlView view);
        void RemoveUserType(SqlUserType userType);
        void RemoveDefaultConstraint(SqlDefaultConstraint index);
        void RemoveUniqueConstraint(SqlUniqueConstraint index);

        SqlStatement GetInsertUpdatePrecondition();
        SqlStatement GetInsertUpdatePostcondition();

        void RemoveColumn(SqlColumn col);
        void RenameColumn(SqlColumn col, string oldName);
        void ChangeColumnType(SqlColumn col);

        string GetDuplicateKeyMessage(string indexName);
        IEnumerable<string> GetIndexColumnsNames(string tableName, string indexName);

        /// <summary>
        /// The return type is nullable, so callers must handle a null sync time;
        /// GetDbSyncTimeForNode below has the same contract for a given node code.
        /// </summary>
        DateTime? GetDBSyncTime();

        DateTime GetServerDateTime();
        DateTime InternalGetServerDate();

        DateTime? GetDbSyncTimeForNode(int nodeCode);



        string GetEntityTypeName(object id);

        /// <summary>
        /// Numbering is keyed by an entity type name together with a parent identifier, and
        /// GetNextNumber, GetCurrentNumber and SetCurrentNumber all take that same pair.
        /// </summary>
        int GetNextNumber(string entityTypeName, IUniqueIdentifier parentEntityGuid);
        int GetCurrentNumber(string entityTypeName, IUniqueIdentifier parentEntityGuid);
        void SetCurrentNumber(string entityTypeName, IUniqueIdentifier parentEntityGuid, int number);

        SqlDataTypes GetTypeFromName(string typeName, int lenght = 0, int precision = 0, int scale = 0);

        string CreateOrGetMappingIfNameIsLong(string name, string shortNamePrefix = "");

        void TruncateTable(SqlTable table);
        void BulkCopy(DataTable table, string destinationTableName);

        /// <summary>
        /// Try-style method: it returns a bool and also assigns length, which C# requires of every
        /// out parameter on every normal return, so the bool must be checked before length is
        /// relied on.
        /// </summary>
        bool GetSqlOctetLengthForNetType(Type netType, out int length);

        int GetSqlNameMaxLength();

        int GetTempTableNameMaxLength();

        /// <summary>
        /// Both builders take params arrays, so they compile with zero columns; SelectFields takes
        /// column names as strings, and SelectAliased takes statements.
        /// </summary>
        SqlSelectQuery SelectFields(params string[] columnNames);

        SqlSelectQuery SelectAliased(params SqlStatement[] columns);
    }
}
