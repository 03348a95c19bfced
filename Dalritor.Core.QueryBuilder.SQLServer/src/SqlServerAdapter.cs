/*
 * Turns the query-builder object model into T-SQL text and runs that text against SQL Server
 * through SqlClient, mapping server errors to the model's own exception types. Most query-running
 * methods take the connection from GetConnection and open it only if it was closed. They attach
 * the adapter's current transaction when one exists, and close the connection afterwards only when
 * they opened it, so a caller's open connection keeps its state. The Write overloads call one
 * another recursively: a statement asks the adapter to write each of its parts, so a whole SELECT,
 * INSERT, UPDATE or DELETE is built by nested string building. A second group reads the server
 * catalog into schema objects and fills the matching dictionaries, while the rest write DDL and
 * run the per-entity numbering commands, each inside a transaction from OpenTransaction.
 */
namespace Dalritor.Core.QueryBuilder.SQLServer
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using Common;
    using Dalritor.Core.DataStruct.Arrays;
    using DataStruct;
    using Extensions;
    using Interfaces;
    using Dalritor.Core.QueryBuilder.Data;
    using Dalritor.Core.QueryBuilder.Interfaces;
    using Dalritor.Core.QueryBuilder.Schema;
    using SqlTransaction = System.Data.SqlClient.SqlTransaction;

    /// <summary>Адаптер для создания SQL запросов.</summary>
    public class SqlServerAdapter : SqlAdapter
    {
        /// <summary>
        /// Format template in which {0} is replaced by the extended-property name, as IsDebugDB
        /// does through FormatStr. Every level argument of fn_listextendedproperty is default, so
        /// the query lists only properties set on the database itself, not on schemas, tables or
        /// columns.
        /// </summary>
        private const string GET_DB_EXTENDED_PROPERTY_SQL = "SELECT value\r\n" +
                                                            "FROM fn_listextendedproperty(default, default, default, default, default, default, default)\r\n" +
                                                                "where [name] = '{0}'";

        private const string ALL_OBJECT_TO_ENTITY_TYPE_VIEW = "model.\"vObject\"";

        private const string RETRIEVE_ENTITYTYPE_COMMAND = "SELECT EntityTypeName FROM model.\"vObject\" WHERE UID=@UID";

        private const string MODEL_SCHEMA = "model";
        /// <summary>
        /// Runs the GetModelSequence procedure with the two parameters that GetModelSequenceCommand
        /// adds. GetNextNumber unboxes its scalar result as Int32, so the procedure must return an
        /// int value.
        /// </summary>
        private const string COMMAND_MODEL_SEQUENCE = "EXECUTE GetModelSequence @entityTypeName, @parentEntity";

        private const string MODEL_SEQUENCE_COMMAND_TYPE_PARAM = "entityTypeName";
        private const string MODEL_SEQUENCE_COMMAND_PARENT_PARAM = "parentEntity";
        private const string MODEL_SEQUENCE_COMMAND_NUMBER_PARAM = "number";

        /// <summary>
        /// Reads the stored counter for one entity type and one parent. GetCurrentNumberCommand
        /// picks this text when a parent identifier is given, and GetCurrentNumber turns a missing
        /// row into 0.
        /// </summary>
        private const string COMMAND_GET_CURRENT_NUMBER = "SELECT [CurrentNumber] FROM [ModelSequence] WHERE [EntityTypeName] = @entityTypeName AND [ParentEntity] = @parentEntity";
        private const string COMMAND_GET_CURRENT_NUMBER_PARENT_NULL = "SELECT [CurrentNumber] FROM [ModelSequence] WHERE [EntityTypeName] = @entityTypeName AND [ParentEntity] = '00000000-0000-0000-0000-000000000000'";
        private const string COMMAND_SET_CURRENT_NUMBER = "IF (SELECT COUNT(*) FROM [ModelSequence] WHERE [EntityTypeName] = @entityTypeName AND [ParentEntity] = @parentEntity) = 0 INSERT INTO [ModelSequence] (EntityTypeName, ParentEntity, CurrentNumber) VALUES (@entityTypeName, @parentEntity, @number) ELSE UPDATE [ModelSequence] SET [CurrentNumber] = @number WHERE [EntityTypeName] = @entityTypeName AND [ParentEntity] = @parentEntity";
        /// <summary>
        /// Same upsert for a null parent, with the fixed literal written in the lookup, the
        /// inserted row and the update, so a later read through
        /// COMMAND_GET_CURRENT_NUMBER_PARENT_NULL finds the row it writes.
        /// </summary>
        private const string COMMAND_SET_CURRENT_NUMBER_PARENT_NULL = "IF (SELECT COUNT(*) FROM [ModelSequence] WHERE [EntityTypeName] = @entityTypeName AND [ParentEntity]  = '00000000-0000-0000-0000-000000000000') = 0 INSERT INTO [ModelSequence] (EntityTypeName, ParentEntity, CurrentNumber) VALUES (@entityTypeName, '00000000-0000-0000-0000-000000000000', @number) ELSE UPDATE [ModelSequence] SET [CurrentNumber] = @number WHERE [EntityTypeName] = @entityTypeName AND [ParentEntity] = '00000000-0000-0000-0000-000000000000'";

        /// <summary>Максимальная длина строки в SQL.</summary>
        private const int MAX_STRING_LENGTH = 8000;

        /// <summary>Точность представления в типе данных datetime2 при отсутствии иного значения в аргументах метода.</summary>
        private const int DEFAULT_DATETIME_PRECISION = 7;

        /// <summary>
        /// Markers searched for in messages of error number 50000; the text between the begin and
        /// the end marker becomes the message of RestrictionDeletePolicyViolation.
        /// </summary>
        private const string DALRITOR_SQL_EXPECTED_ERROR_TEXT_BEGIN_TOKEN = "#DALRITOR_SQL_EXPECTED_ERROR_TEXT_BEGIN";
        private const string DALRITOR_SQL_EXPECTED_ERROR_TEXT_END_TOKEN = "#DALRITOR_SQL_EXPECTED_ERROR_TEXT_END";

        /// <summary>
        /// Byte lengths per .NET type, read only by GetSqlOctetLengthForNetType. Lookup is by exact
        /// Type object, so the IArrayType&lt;&gt; key matches only the open generic definition
        /// itself, not a constructed type such as IArrayType&lt;int&gt;, and the IEntity key
        /// matches only that interface type, not a class implementing it.
        /// </summary>
        private static readonly Dictionary<Type, int> _dalritorTypesToSqlDefaultOctetLengthEquivalenceList = new Dictionary<Type, int>
        {
            {typeof (String), 1600},
            {typeof (Int32), 4},
            {typeof (Double), 8},
            {typeof (DateTime), 8},
            {typeof (Decimal), 17},
            {typeof (Boolean), 1},
            {typeof (IEntity), 16},
            {typeof (IArrayType<>), 16},
            {typeof (Char[]), 1600},
            {typeof (Byte[]), 16},
            {typeof(Guid), 16}
        };

        /// <summary>
        /// Sort keywords for the ORDER BY inside ROW_NUMBER. Unspecified maps to an empty string,
        /// leaving the column with no keyword, so the server's default ascending order applies.
        /// </summary>
        private static readonly Dictionary<SortOrder, string> _directions = new Dictionary<SortOrder, string>()
        {
            {SortOrder.Ascending, "ASC"},
            {SortOrder.Descending, "DESC"},
            {SortOrder.Unspecified, ""}
        };

        /// <summary>
        /// Column the auto-select after SELECT ... INTO orders the temp table by; the written query
        /// must therefore output a column of this name whenever Into and AutoSelectFromInto are
        /// both set.
        /// </summary>
        public const string ROW_NUMBER = "_RowNum";

        /// <summary>
        /// Cached result of the snapshot-isolation lookup: null until IsShapshotIsolationEnabled
        /// first runs, and written only while _shapshotIsolationFlagLock is held.
        /// </summary>
        private Boolean? _isShapshotIsolationEnabled;

        /// <summary>
        /// Cached result of IsDebugDB; null until the property is read for the first time, then
        /// fixed for the life of this adapter.
        /// </summary>
        private Boolean? _isDebug;

        private readonly object _shapshotIsolationFlagLock = new object();

        #region Constructors: public

        /// <summary>Инициализация экземпляра класса.</summary>
        /// <param name="dbConnectionManager">Менеджер подключений.</param>
        public SqlServerAdapter( IDbConnectionManager dbConnectionManager ) : base( dbConnectionManager )
        {
        }

        #endregion

        #region Exception Handling

        /// <summary>
        /// Создает экземпляр StorageException или его наследника в зависимости от типа InternalException
        /// и ErrorCode.
        /// </summary>
        public override Exception GetExceptionDependsOnSqlException( DbException internalException, string message )
        {
            // The cast takes the DbException as a SqlException; only SqlException carries the
            // Number used to choose the exception type below.
            var exc = (SqlException)internalException;
            // Only exceptions with this ErrorCode reach the per-number mapping; any other code
            // becomes a plain ModelStorageException carrying the caller's message and the original
            // exception.
            if( internalException.ErrorCode != -2146232060 )
                return new ModelStorageException( message, internalException );

            // SqlException.Number selects the exception type. Numbers with no case of their own
            // fall to ModelStorageException, and most cases keep the caller's message and the
            // original exception as the inner one.
            switch( exc.Number )
            {
                case -2:
                    return new EntityManagerTimeoutException( message, internalException );
                case 208:
                    return new EntityManagerInvalidObjectNameException( message, internalException );
                case 1205:
                    return new EntityManagerDeadlockException( message, internalException );
                case 50000:
                    // ошибки, связанные со срабатыванием пользовательских триггеров, передаются с заранее определенными маркерами.
                    // проверяем их наличие, если обнаружили - обрабатываем ошибку специальным образом.
                    int dalritorSqlExpectedErrorTextBeginTokenPosition = internalException.Message.IndexOf( SqlServerAdapter.DALRITOR_SQL_EXPECTED_ERROR_TEXT_BEGIN_TOKEN, StringComparison.Ordinal );
                    // Worked example: with the begin token at index 5 and the end token at index
                    // 5+L+13, where L is the begin token's length, the extracted text starts at
                    // 5+L+1, one character past the token, and is 12 characters long; Trim then
                    // removes the spaces around it.
                    int dalritorSqlExpectedErrorTextEndTokenPosition = internalException.Message.IndexOf( SqlServerAdapter.DALRITOR_SQL_EXPECTED_ERROR_TEXT_END_TOKEN, StringComparison.Ordinal );
                    int length = dalritorSqlExpectedErrorTextEndTokenPosition - dalritorSqlExpectedErrorTextBeginTokenPosition - SqlServerAdapter.DALRITOR_SQL_EXPECTED_ERROR_TEXT_BEGIN_TOKEN.Length - 1;
                    // IndexOf gives -1 when the begin token is absent, and a token at index 0 is
                    // treated the same way, so only a begin token preceded by some text leads to
                    // RestrictionDeletePolicyViolation; otherwise the error becomes
                    // ModelStorageException.
                    if( dalritorSqlExpectedErrorTextBeginTokenPosition <= 0)
                        return new ModelStorageException( message, internalException );

                    return new RestrictionDeletePolicyViolation( internalException.Message.Substring( dalritorSqlExpectedErrorTextBeginTokenPosition + SqlServerAdapter.DALRITOR_SQL_EXPECTED_ERROR_TEXT_BEGIN_TOKEN.Length + 1, length ).Trim(), internalException );
                case 2601:
                    // relationName and duplicateKeyValues stay empty and errorMessage keeps the
                    // raw server text whenever the message cannot be parsed, so
                    // EntityManagerDuplicateKeyException is still thrown with whatever could be
                    // read.
                    string relationName = ""; 
                    string errorMessage = internalException.Message;
                    var duplicateKeyValues = new Dictionary<string, string>(); 
                    // Splitting on both quote kinds puts quoted names at odd indexes. For the text
                    // a 'dbo.T.IX_A' b 'dbo.T' c (1, <NULL>) the parts are "a ", "dbo.T.IX_A", " b
                    // ", "dbo.T" and " c (1, <NULL>)", so index 1 is the index name, index 3 the
                    // table and index 4 the tail holding the key values.
                    string[] spl = internalException.Message.Split( new[] { '"', '\'' } );
                    if (spl.Length > 4)
                    {
                        string indexName = spl[1];
                        // The last dot-separated part of the index name becomes the relation name:
                        // dbo.T.IX_A gives IX_A, and a name without dots is used whole.
                        relationName = indexName.Split( '.' ).Last();
                        string table = spl[3];
                        if ( table != "" && indexName != "")
                        {
                            // GetSubstringBetween is asked for the text between the parentheses,
                            // which is then split on comma plus space: (1, <NULL>) gives the
                            // values 1 and <NULL>.
                            string values = spl[4].GetSubstringBetween( '(', ')' );
                            var splited = values.Split( new string[] { ", " }, StringSplitOptions.RemoveEmptyEntries );
                            // The index's column names are fetched from the catalog; the loop
                            // pairs them with the values by position and stops at the shorter of
                            // the two lists, storing <NULL> as a null value, so for columns A, B
                            // and values 1, <NULL> the dictionary holds A=1 and B=null.
                            var indexcolumnsnames = GetIndexColumnsNames( indexName, table).ToArray();
                            for ( var i = 0; i < indexcolumnsnames.Length && i < splited.Length; i++ )
                            {
                                duplicateKeyValues.Add( indexcolumnsnames[i], splited[i] == "<NULL>" ? null : splited[i] );
                            }

                            // Only when at least one column-value pair was matched is the raw
                            // server text replaced by the message GetDuplicateKeyMessage builds
                            // for the table.
                            if(duplicateKeyValues.Any())
                            {
                                errorMessage = GetDuplicateKeyMessage( table );
                            }
                        }
                    }

                    return new EntityManagerDuplicateKeyException( errorMessage, internalException, relationName, duplicateKeyValues );
                // Both numbers are treated alike and become EntityManagerConnectionBroken with the
                // caller's message.
                case 10054:
                case 1231:
                    return new EntityManagerConnectionBroken(message, internalException );
                default:
                    return new ModelStorageException( message, internalException );
            }
        }

        #endregion

        #region Overridden methods

        /// <summary>
        /// Инициализирует версиезависимые константы так как
        /// разные версии SqlServer имеют ограничения на тип столбца.
        /// Вызывается "лениво" при обращении к SqlServerConnectionManager.GetConnection.
        /// </summary>
        protected override void InitializeVersionDependedConstants()
        {
            // The connection is taken from the manager and kept open for the using block through
            // OpenConnection's disposable; ServerVersion is read inside it, and a null or empty
            // version leaves SqlConstants as it was.
            SqlConnection connection = (SqlConnection)this.ConnectionManager.Connection;
            using ( connection.OpenConnection() )
            {
                String versionText = connection.ServerVersion;
                if ( !String.IsNullOrEmpty( versionText ) )
                {
                    SqlConstants.ChangeDependsOnSqlServerConstants( versionText );
                }
            }
        }

        /// <summary>Возвращает экземпляр команды <see cref="DbCommand"/>.</summary>
        /// <param name="sql">Текст SQL-команды.</param>
        /// <param name="connection">Подключение к БД.</param>
        protected override DbCommand GetCommand( string sql, DbConnection connection )
        {
            // The adapter's transaction is attached when one is open; with no Transaction the
            // null-conditional yields null and the command runs outside any transaction. The
            // timeout always comes from the connection manager.
            return new SqlCommand( sql, (SqlConnection)connection, (SqlTransaction)this.Transaction?.Transaction ) {
                CommandTimeout = this.ConnectionManager.SqlCommandTimeout
            };
        }

        /// <summary>Добавляет параметр к команде.</summary>
        /// <param name="command">Команда.</param>
        /// <param name="paramName">Имя параметра.</param>
        /// <param name="paramValue">Значение параметра.</param>
        /// <param name="typeName">Тип значения параметра.</param>
        protected override void AddParameter( DbCommand command, String paramName, Object paramValue, String typeName )
        {
            // A command of any type other than SqlCommand is left without the parameter, and no
            // error is raised.
            if( !( command is SqlCommand sqlCommand ) )
                return;

            var param = sqlCommand.Parameters.AddWithValue( paramName, paramValue );
            // Without a type name the value is bound as an ordinary parameter, with the server
            // type inferred by AddWithValue from the value's .NET type.
            if( String.IsNullOrWhiteSpace( typeName ) )
                return;

            // With a type name the parameter becomes a table-valued parameter:
            // SqlDbType.Structured plus the name of the server table type that the value's rows
            // must match.
            param.SqlDbType = SqlDbType.Structured;
            param.TypeName = typeName;
        }

        /// <summary>
        /// Возвращает экземпляр подключения к БД <see cref="DbConnection"/>.
        /// </summary>
        protected override DbConnection CreateConnection()
        {
            // Each call builds a new, closed connection from ConnectionString; opening and closing
            // it is left to the methods that use it.
            return new SqlConnection( this.ConnectionString );
        }

        /// <summary>
        /// Delegates with an empty parameter list, so the text runs unchanged through the overload
        /// below.
        /// </summary>
        public override Object ExecuteNonQuery( String query )
        {
            return this.ExecuteNonQuery( query, new List<SqlStoredProcedureParameter>( 0 ) );
        }

        protected override Object ExecuteNonQuery( String query, IEnumerable<SqlStoredProcedureParameter> parameters )
        {
            // Execute opens and closes the connection. SqlExceptions are wrapped here with the
            // query text, so Execute's own catch, which only handles SqlException, lets this
            // StorageException pass through without a second wrapping.
            return this.Execute( sqlConnection =>
            {
                try
                {
                    var dbCommand = new SqlCommand( query, sqlConnection, (SqlTransaction)this.Transaction?.Transaction ) {CommandTimeout = this.ConnectionManager.SqlCommandTimeout};
                    this.AddParametersToSqlCommand( parameters, dbCommand );
                    // Returns the affected-row count from ExecuteNonQuery, boxed as Object to fit
                    // the Func signature of Execute.
                    return dbCommand.ExecuteNonQuery();
                }
                catch( SqlException e )
                {
                    throw new StorageException( "Failed to execute NonQuery: " + query, e );
                }
            } );
        }

        /// <summary>
        /// Runs func on the adapter's connection. If the connection was closed it is opened first
        /// and closed again in finally, while a connection the caller had already opened, for
        /// example for a transaction, stays open. A SqlException thrown by func becomes
        /// StorageException, and func's result is returned as it is.
        /// </summary>
        public Object Execute( Func<SqlConnection, Object> func )
        {
            SqlConnection sqlConnection = this.GetConnection<SqlConnection>();
            Boolean connectionState = sqlConnection.State == ConnectionState.Open;
            if( !connectionState )
            {
                sqlConnection.Open();
            }

            Object rc;
            try
            {
                rc = func.Invoke( sqlConnection );
            }
            catch( SqlException e )
            {
                throw new StorageException( "Failed to execute Query. ", e );
            }
            finally
            {
                if( !connectionState )
                {
                    sqlConnection.Close();
                }
            }

            return rc;
        }

        /// <summary>
        /// Исполняем запрос, результат которого сохраняем в DataTable.
        /// </summary>
        /// <param name="query">Исполняемый sql-запрос.</param>
        /// <returns>Результат выполнения запроса в виде DataTable.</returns>
        public override DataTable ExecuteQueryToDatatable( String query )
        {
            return this.ExecuteQueryToDatatable( query, new List<SqlStoredProcedureParameter>( 0 ) );
        }

        /// <summary>
        /// Исполняем запрос, результат которого сохраняем в DataTable.
        /// Данный метод следует использовать в тех случаях когда требуется исполнить запрос на SQL сервере, при этом для выполнения запроса необходима одна или несколько переменных, передаваемых внутрь запроса.
        /// </summary>
        /// <param name="query">Исполняемый sql-запрос.</param>
        /// <param name="parameters"></param>
        /// <returns>Результат выполнения запроса в виде DataTable.</returns>
        public override DataTable ExecuteQueryToDatatable( String query, IEnumerable<global::Dalritor.Core.QueryBuilder.Data.SqlStoredProcedureParameter> parameters )
        {
            // Starts as an empty table, so a query that produces no result set returns an empty
            // DataTable rather than null.
            DataTable rc = new DataTable();
            // ExecuteQueryToDataSet throws on a SqlException, so the DataSet below is never null.
            DataSet dataSet = this.ExecuteQueryToDataSet( query, parameters );
            if( dataSet.Tables.Any() )
            {
                // Only the first result set is kept; further result sets from a multi-statement
                // batch are discarded.
                rc = dataSet.Tables[0];
            }

            return rc;
        }

        public override DataSet ExecuteQueryToDataSet( String query )
        {
            return this.ExecuteQueryToDataSet( query, new List<SqlStoredProcedureParameter>( 0 ) );
        }

        public override DataSet ExecuteQueryToDataSet( String query, IEnumerable<SqlStoredProcedureParameter> parameters )
        {
            DataSet rc;
            SqlConnection sqlConnection = this.GetConnection<SqlConnection>();
            Boolean connectionState = sqlConnection.State == ConnectionState.Open;
            if( !connectionState )
            {
                sqlConnection.Open();
            }

            try
            {
                // The command is given the query text, the connection, the manager's timeout and
                // the current transaction, if any, so it joins work already in progress on that
                // connection.
                var command = new SqlCommand {
                    CommandType = CommandType.Text,
                    CommandText = query,
                    Connection = sqlConnection,
                    CommandTimeout = this.ConnectionManager.SqlCommandTimeout,
                    Transaction = (SqlTransaction)this.Transaction?.Transaction
                };
                this.AddParametersToSqlCommand( parameters, command );
                var da = new SqlDataAdapter( command );
                rc = new DataSet();
                // Fill reads every result set of the batch into its own DataTable in the order
                // they arrive, so a two-statement batch gives a DataSet with two tables.
                da.Fill( rc );
            }
            catch( SqlException e )
            {
                // SQL errors are wrapped with the query text, as in ExecuteQuery.
                throw new StorageException( "Failed to execute query: " + query, e );
            }
            finally
            {
                // The connection is closed only when this call opened it and it is still open at
                // the end.
                if( !connectionState && sqlConnection.State == ConnectionState.Open )
                {
                    sqlConnection.Close();
                }
            }

            return rc;
        }

        /// <summary>
        /// Opens the connection if it is closed, binds the parameters and hands the open reader to
        /// SqlSelectResult. No exception here is wrapped, so SqlException reaches the caller
        /// directly.
        /// </summary>
        protected override SqlSelectResult Select( String query, IEnumerable<SqlStoredProcedureParameter> parameters )
        {
            var sqlConnection = this.GetConnection<SqlConnection>();
            Boolean connectionState = sqlConnection.State == ConnectionState.Open;
            if( !connectionState )
            {
                sqlConnection.Open();
            }

            var sqlCommand = new SqlCommand( query, sqlConnection, (SqlTransaction)this.Transaction?.Transaction );
            this.AddParametersToSqlCommand( parameters, sqlCommand );
            // The result receives the connection only when this method opened it, and null when it
            // was already open, so a connection opened by the caller is not handed over with the
            // reader.
            return new SqlSelectResult( connectionState ? null : sqlConnection, sqlCommand.ExecuteReader() );
        }

        public override void ExecuteQuery( String query, IEnumerable<SqlStoredProcedureParameter> parameters )
        {
            SqlConnection sqlConnection = this.GetConnection<SqlConnection>();
            Boolean connectionState = sqlConnection.State == ConnectionState.Open;
            if( !connectionState )
            {
                sqlConnection.Open();
            }

            try
            {
                var command = new SqlCommand( query, sqlConnection, (SqlTransaction)this.Transaction?.Transaction ) {CommandTimeout = this.ConnectionManager.SqlCommandTimeout};
                this.AddParametersToSqlCommand( parameters, command );
                command.ExecuteNonQuery();
            }
            catch( DbException exception )
            {
                throw this.GetExceptionDependsOnSqlException( exception, "Failed to execute query: " + query );
            }
            catch( Exception e )
            {
                throw new StorageException( "Failed to execute query: " + query, e );
            }
            finally
            {
                if( !connectionState && sqlConnection.State == ConnectionState.Open )
                {
                    sqlConnection.Close();
                }
            }
        }

        /// <summary>
        /// Adds each parameter by one of three routes: an object-value parameter goes through
        /// AddParameter and can become table-valued, a SqlConstant value is unwrapped to its inner
        /// Value, and any other value is passed as it stands. An empty sequence leaves the command
        /// unchanged.
        /// </summary>
        private void AddParametersToSqlCommand( IEnumerable<SqlStoredProcedureParameter> parameters, SqlCommand command )
        {
            foreach( SqlStoredProcedureParameter storedProcedureParameter in parameters )
            {
                if( storedProcedureParameter is SqlStoredProcedureParameterForObjectValues sqlStoredProcedureParameterForObjectValues )
                {
                    this.AddParameter( command, sqlStoredProcedureParameterForObjectValues.Name, sqlStoredProcedureParameterForObjectValues.ValueObject, sqlStoredProcedureParameterForObjectValues.TypeName );
                }
                else if( storedProcedureParameter.Value is SqlConstant constant ) 
                {
                    // Unwrapping matters because AddWithValue would otherwise receive the
                    // SqlConstant object itself, a type SqlClient has no server type for.
                    command.Parameters.AddWithValue( storedProcedureParameter.Name, constant.Value );
                }
                else
                {
                    command.Parameters.AddWithValue( storedProcedureParameter.Name, storedProcedureParameter.Value );
                }
            }
        }

        /// <summary>
        /// Исполняет запрос на выборку и отдает DataReader или в случае при ошибке - исключение.
        /// </summary>
        /// <param name="query">Объект, содержащий описание запроса</param>
        /// <returns>Результат выполнения запроса - объект для вычитывания строк ответа</returns>
        /// <exception cref="StorageException">Если ошибка при выполнении запроса</exception>
        public override SqlSelectResult Select( SqlSelectQuery query )
        {
            // The query is written to text before the connection is touched, so a failure while
            // writing leaves the connection state as it was.
            String sql = this.Write( query );
            SqlConnection connection = this.GetConnection<SqlConnection>();
            Boolean connectionState = connection.State == ConnectionState.Open;
            try
            {
                if( !connectionState )
                {
                    connection.Open();
                }

                var command = new SqlCommand( sql, connection, (SqlTransaction)this.Transaction?.Transaction ) {CommandTimeout = this.ConnectionManager.SqlCommandTimeout};
                this.AddParametersToSqlCommand( query.Parameters, command );
                SqlDataReader reader = command.ExecuteReader();
                // The reader stays open for the caller to consume; the connection goes with the
                // result only when this method opened it.
                return new SqlSelectResult( connectionState ? null : connection, reader );
            }
            catch( DbException exception )
            {
                // Only DbException is mapped to a typed exception; any other exception propagates
                // unchanged, and in that case a connection this method opened is not closed here.
                throw this.GetExceptionDependsOnSqlException( exception, "Failed to execute query: " + query );
            }
        }

        /// <summary>
        /// Исполняет запрос на выборку и отдает DataReader или в случае при ошибке - исключение.
        /// </summary>
        /// <param name="queries">Объект, содержащий описание запроса.</param>
        /// <returns>Результат выполнения запроса - объект для вычитывания строк ответа.</returns>
        /// <exception cref="StorageException">Если ошибка при выполнении запроса.</exception>
        public override SqlSelectResult Select( IEnumerable<SqlSelectQuery> queries )
        {
            // All queries are joined into one batch separated by semicolons, and the reader then
            // yields one result set per query in the same order. The parameters of every query are
            // added to the single command, so their names must differ across the queries.
            string sql = string.Join( ";\r\n", queries.Select( this.Write ) );
            SqlConnection connection = this.GetConnection<SqlConnection>();
            Boolean connectionState = connection.State == ConnectionState.Open;
            try
            {
                if( !connectionState )
                {
                    connection.Open();
                }

                var command = new SqlCommand( sql, connection, (SqlTransaction)this.Transaction?.Transaction ) {CommandTimeout = this.ConnectionManager.SqlCommandTimeout};
                this.AddParametersToSqlCommand( queries.SelectMany( q => q.Parameters ), command );
                SqlDataReader reader = command.ExecuteReader();
                return new SqlSelectResult( connectionState ? null : connection, reader );
            }
            catch( DbException exception )
            {
                throw this.GetExceptionDependsOnSqlException( exception, "Failed to execute query: " + sql );
            }
        }

        private String GetFunctionText( String func, params String[] parameters )
        {
            // Writes the name followed by comma-separated arguments in parentheses, without
            // spaces: GetFunctionText("SUM", "x", "y") gives SUM(x,y), and no arguments give
            // SUM().
            return func + "(" + String.Join( ",", parameters ) + ")";
        }

        #endregion

        #region SqlAdapter overrides

        /// <summary>
        /// Возвращает текстовое выражение SQL-оператора <paramref name="op"/> для MS SQL.
        /// </summary>
        /// <param name="op">SQL-оператор.</param>
        protected override String GetOperatorText( SqlRelationOperators op )
        {
            // The four text-matching operators all become LIKE; any wildcard in the pattern must
            // already be in the other operand, since only the keyword is written here. An operator
            // not listed falls back to =.
            switch( op )
            {
                case SqlRelationOperators.Equal:
                    return "=";
                case SqlRelationOperators.GreaterThan:
                    return ">";
                case SqlRelationOperators.GreaterThanOrEqual:
                    return ">=";
                case SqlRelationOperators.LessThan:
                    return "<";
                case SqlRelationOperators.LessThanOrEqual:
                    return "<=";
                case SqlRelationOperators.Contains:
                case SqlRelationOperators.StartsWith:
                case SqlRelationOperators.EndsWith:
                case SqlRelationOperators.Like:
                    return "LIKE";
                case SqlRelationOperators.In:
                    return "IN";
                case SqlRelationOperators.Is:
                    return "IS";
                default:
                    return "=";
            }
        }

        /// <inheritdoc />
        public override void TruncateTable( SqlTable table )
        {
            // Runs the text from WriteTruncateTable through the single-argument ExecuteQuery, so
            // errors are handled as ExecuteQuery handles them.
            this.ExecuteQuery( this.WriteTruncateTable( table ) );
        }

        /// <summary>
        /// Строит выражение с использованием встроенной графы - агрегата (после WHERE).
        /// </summary>
        public string CreateAggregate( SqlAggregates agg, params String[] parameters )
        {
            // The enum member's name is used as the function name, so a member named Max with the
            // parameter x gives Max(x).
            return this.GetFunctionText( agg.ToString(), parameters );
        }

        /// <summary>
        /// Формирует sql-выражение для опустошения таблицы.
        /// </summary>
        public string WriteTruncateTable( SqlTable table )
        {
            return "TRUNCATE TABLE " + this.GetFullPath( table );
        }

        /// <summary>Преобразует <see cref="SqlDeleteQuery"/> в соответствующую строку SQL.</summary>
        /// <param name="deleteQuery">Запрос на удаление.</param>
        public override string Write( SqlDeleteQuery deleteQuery )
        {
            StringBuilder sb = new StringBuilder( "DELETE " );

            // Without a join the statement is DELETE FROM <table> followed by an optional WHERE;
            // the alias is not written in this form.
            if( deleteQuery.Join == null )
                sb.Append( "FROM " ).Append( deleteQuery.DeleteTable.Actual.Write( this ) );
            else
            {
                // With a join T-SQL needs the delete target named before FROM: the alias when one
                // is set, else the table. For alias d this gives DELETE d FROM <table> AS d
                // followed by the joins.
                sb.Append( string.IsNullOrWhiteSpace( deleteQuery.DeleteTable.Alias ) ? deleteQuery.DeleteTable.Actual.Write( this ) : deleteQuery.DeleteTable.Alias );
                sb.Append( " FROM " ).Append( deleteQuery.DeleteTable.Actual.Write( this ) );

                if( !string.IsNullOrWhiteSpace( deleteQuery.DeleteTable.Alias ) ) sb.Append( " AS " ).Append( deleteQuery.DeleteTable.Alias );
                sb.Append( " " ).AppendLine( this.Write( deleteQuery.Join ) );
            }

            if( deleteQuery.Condition != null )
            {
                string condition = this.Write( deleteQuery.Condition );
                // A condition that writes to blank text adds no WHERE clause, so the statement
                // then applies to every row the FROM part covers.
                if( !string.IsNullOrWhiteSpace( condition ) ) sb.Append( "WHERE " ).AppendLine( condition );
            }

            return sb.ToString();
        }

        /// <summary>Преобразует <see cref="SqlDeleteStoredProcedure"/> в соответствующую строку SQL.</summary>
        /// <param name="deleteQuery">Запрос на удаление.</param>
        public override string Write( SqlDeleteStoredProcedure deleteQuery )
        {
            // A procedure call with no parameters is rejected with ArgumentException naming the
            // procedure; the check runs before any text is built.
            if( deleteQuery.Parameters.Count == 0 )
                throw new ArgumentException( string.Format( "Для хранимой процедуры {0} не передано ни одного параметра.", deleteQuery.StoredProcedureName.Actual.Write( this ) ) );

            StringBuilder sb = new StringBuilder( "EXEC " );

            // Double quotes are removed from the written procedure name, so an identifier written
            // as "dbo"."Proc" is emitted as dbo.Proc.
            sb.Append( deleteQuery.StoredProcedureName.Actual.Write( this ).Replace( "\"", "" ) );

            if( deleteQuery.Parameters.Count > 0 )
                sb.Append( " @" ).Append( deleteQuery.Parameters[0].Name );
            // Only the parameter names are written, each prefixed with @: EXEC dbo.Proc @a, @b.
            // The values must be bound to the command separately under those names.
            foreach( SqlStoredProcedureParameter item in deleteQuery.Parameters.Skip( 1 ) )
                sb.Append( ", @" ).Append( item.Name );

            return sb.ToString();
        }

        /// <summary>Преобразует <see cref="SqlAssigment"/> в соответствующую строку SQL.</summary>
        /// Также используется для переменных.
        public override string Write( SqlAssigment assigment )
        {
            // Writes SET <target> = <value>; when the target is a parameter without a value it is
            // written as its @ variable, which gives an ordinary variable assignment.
            return "SET " + this.Write( assigment.Parameter ) + " = " + this.Write( assigment.Value );
        }

        /// <summary>Преобразует <see cref="SqlAggregateColumn"/> в соответствующую строку SQL.</summary>
        public override string Write( SqlAggregateColumn column )
        {
            // Gives FUNC(column), and when an alias is set a double-quoted alias after a space: a
            // sum of x aliased Total becomes SUM(x) "Total".
            return column.AggregatesFunction + "(" + this.Write( column.ColumnDefinition ) + ")" + ( !String.IsNullOrWhiteSpace( column.Alias ) ? " \"" + column.Alias + "\"" : "" );
        }

        /// <inheritdoc />
        public override String Write( SqlStatement sqlObject )
        {
            // Double dispatch: the statement calls back the Write overload that fits its own
            // runtime type, so one entry point covers every statement kind.
            return sqlObject.Write( this );
        }

        /// <inheritdoc />
        public override string Write( SqlStoredProcedureParameter param )
        {
            // A parameter that has a value is written inline as that value; one without a value is
            // written as its variable, so a parameter named Id with no value gives @Id.
            return param.Value != null ? this.Write( param.Value ) : this.CreateVariable( param.Name );
        }

        /// <inheritdoc />
        public override String Write( SqlFromTable fromTable )
        {
            // Each table starts on a new indented line. The schema prefix is written only when its
            // SQL text is non-blank, then the table with its alias, the optional NOLOCK hint and
            // finally any joins chained to this table.
            StringBuilder sb = new StringBuilder( "\r\n\t" );
            if( !string.IsNullOrWhiteSpace( fromTable.Scheme?.SQL ) )
                sb.Append( fromTable.Scheme.Write( this ) ).Append( "." );
            sb.Append( this.GetTableNameWithAlias( fromTable.Table ) );
            if(fromTable.WithNoLock)
                sb.Append( " WITH (NOLOCK)"  );
            sb.AppendLine( fromTable.Join == null
                ? ""
                : this.Write( fromTable.Join ) );
            return sb.ToString();
        }

        /// <inheritdoc />
        public override String Write( SqlFromClause from )
        {
            // Tables are listed comma-separated, which SQL treats as a cross product narrowed by
            // the WHERE clause; trailing whitespace left by the last table's text is trimmed.
            return string.Join( "\t, ", from.Tables.Select( this.Write ) ).TrimEnd();
        }

        /// <inheritdoc />
        public override String Write( SqlJoin join )
        {
            StringBuilder sb = new StringBuilder();
            while( join != null )
            {
                // The next join is detached before writing, because Write(SqlFromTable) appends
                // fromTable.Join; without this it would write the rest of the chain again inside
                // this join.
                SqlJoin saveNext = join.Join;
                join.Join = null;
                sb.Append( "\r\n\t" );
                switch( join.JoinType )
                {
                    // The APPLY forms take no ON clause, so their predicate is not written.
                    case SqlJoinTypes.CrossApply:
                        sb.Append( " CROSS APPLY " );
                        sb.Append( this.Write( (SqlFromTable)join ) ).Append( "\t " );
                        break;
                    case SqlJoinTypes.OuterApply:
                        sb.Append( " OUTER APPLY " );
                        sb.Append( this.Write( (SqlFromTable)join ) ).Append( "\t " );
                        break;
                    default:
                        // An Unknown type writes a bare JOIN; any other type uses its upper-cased
                        // enum name, so Left gives LEFT JOIN <table> ON <predicate>.
                        if( join.JoinType != SqlJoinTypes.Unknown )
                            sb.Append( join.JoinType.ToString().ToUpper() ).Append( " " );
                        sb.Append( "JOIN " ).Append( this.Write( (SqlFromTable)join ) ).Append( "\t" );
                        sb.Append( "ON " );
                        sb.Append( this.Write( join.Predicate ) );
                        break;
                }

                // C# evaluates the assignment target, the current join's Join property, before the
                // inner assignment runs, so this single line both restores the detached link and
                // advances join to the next element of the chain.
                join.Join = join = saveNext;
            }

            sb.Append( "\r\n" );
            return sb.ToString();
        }

        /// <summary>
        /// Преобразует в строку тип <see cref="SqlDataTypes"/> данных для SQL2008.
        /// </summary>
        /// <param name="dataType">Тип данных (объект <see cref="SqlDataTypes"/>).</param>
        public override string Write( SqlDataTypes dataType )
        {
            // Uses the defaults of GetScriptNameForSqlType: String gives NVARCHAR(MAX) because the
            // default length 8001 is above 8000, Decimal gives DECIMAL(12, 6) and DateTime gives
            // DATETIME2(7).
            return this.GetScriptNameForSqlType( dataType );
        }

        /// <inheritdoc />
        public override String Write( SqlAliasableObject aliasableObject )
        {
            string alias = "";
            // For a multipart identifier such as t.Name the alias is written only when it differs
            // from the last part: alias Name is dropped, alias N is written. Any other object gets
            // its alias whenever the alias is non-blank.
            if( aliasableObject.Actual is SqlMultipartIdentificatorSql sqlUsage && sqlUsage.Ids.Any() )
            {
                var newAlias =  sqlUsage.Ids.Last();
                if( aliasableObject.Alias != newAlias )
                {
                    alias = GetAliasInSqlQuery( aliasableObject );
                }
            }
            else if( !String.IsNullOrWhiteSpace( aliasableObject.Alias ) )
            {
                alias = GetAliasInSqlQuery( aliasableObject );
            }

            return aliasableObject.Actual.Write( this ) + ( string.IsNullOrWhiteSpace( alias ) 
                                                        ? "" 
                                                        : " " + alias);
        }

        /// <summary>Преобразует команду <see cref="SqlInsertQuery"/> в строку SQL2005.</summary>
        /// <param name="query">Команда.</param>
        public override String Write( SqlInsertQuery query )
        {
            StringBuilder sb = new StringBuilder();
            if( query.Precondition != null )
            {
                // A precondition is written on its own line before the INSERT so it runs first in
                // the same batch.
                sb.AppendLine( Write( query.Precondition ) );
            }
            // Column names come from the left side of each pair and values from the right side, in
            // the same order, so pair i fills column i: INSERT INTO t (a, b) VALUES (x, y). With
            // no pairs both lists are written empty.
            sb.Append( "INSERT INTO " + query.Table.Actual.Write( this ) );

            sb.Append( " (" );
            if( query.SetPairs.Any() )
            {
                sb.Append( query.SetPairs[0].Left.Actual.Write( this ) );
            }
            foreach( var sqlSetQueryPair in query.SetPairs.Skip( 1 ) )
            {
                sb.Append( ", " ).Append( sqlSetQueryPair.Left.Actual.Write( this ) );
            }
            sb.Append( ")\r\nVALUES\r\n(\r\n\t" );

            if( query.SetPairs.Any() )
            {
                sb.Append( query.SetPairs[0].Right.Write( this ) );
            }

            foreach( var sqlSetQueryPair in query.SetPairs.Skip( 1 ) )
            {
                sb.Append( ",\r\n\t" ).Append( sqlSetQueryPair.Right.Write( this ) );
            }

            sb.AppendLine("\r\n)");
            if( query.Postcondition != null )
            {
                sb.AppendLine( Write( query.Postcondition ) );
            }

            // With ReturnId a final SELECT returns @@IDENTITY as the column ID, which is the last
            // identity value generated in the session by any table and any scope.
            if( query.ReturnId )
                sb.AppendLine( @"SELECT @@IDENTITY AS [ID]" );

            return sb.ToString();
        }

        /// <summary>Преобразует команду <see cref="SqlInsertQuery"/> в строку SQL2005.</summary>
        /// <param name="query">Команда.</param>
        public override String Write( SqlInsertFromQuery query )
        {
            StringBuilder sb = new StringBuilder();
            if( query.Precondition != null )
            {
                sb.AppendLine( Write( query.Precondition ) );
            }
            sb.Append( "INSERT INTO " + query.Table.Actual.Write( this ) );

            sb.Append( " (" );
            if( query.SetPairs.Any() )
            {
                sb.Append( query.SetPairs[0].Left.Actual.Write( this ) );
            }
            foreach( var sqlSetQueryPair in query.SetPairs.Skip( 1 ) )
            {
                sb.Append( ", " ).Append( sqlSetQueryPair.Left.Actual.Write( this ) );
            }
            // Same column list as Write(SqlInsertQuery), but the right sides form a SELECT list
            // over query.From, so one row is inserted for each source row that passes the optional
            // WHERE.
            sb.Append( ")\r\nSELECT\r\n\t" );

            if( query.SetPairs.Any() )
            {
                sb.Append( query.SetPairs[0].Right.Write( this ) );
            }

            foreach( var sqlSetQueryPair in query.SetPairs.Skip( 1 ) )
            {
                sb.Append( ",\r\n\t" ).Append( sqlSetQueryPair.Right.Write( this ) );
            }

            sb.Append( "\r\nFROM " ).AppendLine( this.Write( query.From ) );
            if( query.Condition != null )
            {
                string condition = this.Write( query.Condition );
                if( !string.IsNullOrWhiteSpace( condition ) ) sb.AppendLine( "WHERE " + condition );
            }

            return sb.ToString();
        }

        /// <summary>Преобразует команду <see cref="SqlUpdateQuery"/> в строку SQL2005.</summary>
        /// <param name="updateQuery">Команда.</param>
        public override string Write( SqlUpdateQuery updateQuery )
        {
            StringBuilder sb = new StringBuilder();
            if( updateQuery.Precondition != null )
            {
                sb.AppendLine( Write( updateQuery.Precondition ) );
            }

            sb.Append( "UPDATE " );
            // When there is an alias, the UPDATE target must be named by it; with a join or an
            // alias the table is also named in a FROM clause below.
            sb.Append( string.IsNullOrWhiteSpace( updateQuery.Table.Alias ) ? updateQuery.Table.Actual.Write( this ) : updateQuery.Table.Alias );
            sb.Append( " SET\r\n\t" );

            // Each pair is written as column = value; pairs after the first follow on new indented
            // lines, separated by commas.
            if( updateQuery.SetPairs.Any() )
            {
                var sqlSetQueryPair = updateQuery.SetPairs[0];
                sb.Append( sqlSetQueryPair.Left.Actual.Write( this ) ).Append( " = " ).Append( sqlSetQueryPair.Right.Write( this ) );
            }

            foreach( var sqlSetQueryPair in updateQuery.SetPairs.Skip( 1 ) )
            {
                sb.Append( ",\r\n\t" ).Append( sqlSetQueryPair.Left.Actual.Write( this ) ).Append( " = " ).Append( sqlSetQueryPair.Right.Write( this ) );
            }

            sb.AppendLine();
            // The FROM clause is needed when there is a join or an alias.
            if( updateQuery.Join != null || !string.IsNullOrWhiteSpace( updateQuery.Table.Alias ) )
            {
                sb.Append( "FROM " ).Append( updateQuery.Table.Actual.Write( this ) );
                if( !string.IsNullOrWhiteSpace( updateQuery.Table.Alias ) ) sb.Append( " AS " ).Append( updateQuery.Table.Alias );
                if( updateQuery.Join != null ) sb.Append( " " ).AppendLine( this.Write( updateQuery.Join ) );
                else sb.Append( " " );
            }

            if( updateQuery.Condition != null )
            {
                string condition = this.Write( updateQuery.Condition );
                if( !string.IsNullOrWhiteSpace( condition ) ) sb.Append( "WHERE " ).AppendLine( condition );
            }

            return sb.ToString();
        }

        /// <summary>
        /// Writes one node of a condition chain and then, at the end, appends the node's connective
        /// and the rest of the chain through recursion. Two cases return early and skip that last
        /// step, so anything chained after them is not written.
        /// </summary>
        public override String Write( SqlConditionBase condition )
        {
            String sql = "";

            switch( condition )
            {
                case SqlCondition sqlCondition:
                {
                    switch( condition )
                    {
                        case SqlBetweenOperation between:
                            // BETWEEN is written as A between B and C, without the parentheses and
                            // the NOT prefix the default case applies.
                            sql = String.Format( "{0} between {1} and {2}",
                                                 this.Write( between.OperandA ),
                                                 this.Write( between.OperandB ),
                                                 this.Write( between.OperandC ) );

                            break;
                        default:
                            sql = String.Format( "{0} {1} {2}",
                                                 this.Write( sqlCondition.OperandA ),
                                                 this.GetOperatorText( sqlCondition.Operator ),
                                                 this.Write( sqlCondition.OperandB ) );
                            // Any other simple condition is wrapped as (A op B) and prefixed with
                            // NOT when InvertMeaning is set: NOT(x = 1), or (x = 1) without it.
                            sql = String.Format( "{0}({1})",
                                                 sqlCondition.InvertMeaning ? "NOT" : "",
                                                 sql );
                            break;
                    }

                    break;
                }
                case SqlConditionGroup sqlConditionGroup:
                    var groupCondition = sqlConditionGroup;
                    // A group wraps its inner condition in parentheses, so the connectives inside
                    // bind before those of the outer chain: a AND (b OR c).
                    sql = ( sqlConditionGroup.InvertMeaning
                                ? "NOT"
                                : "" ) + "(" + this.Write( groupCondition.InnerCondition ) + ")";
                    break;
                case SqlExistsCondition existsCondition:
                    sql = ( existsCondition.InvertMeaning
                                ? "NOT"
                                : "" ) + "(" + this.Write( existsCondition.Query ) + ")";
                    break;
                case SqlNotNullFunction _:
                    var notNullFunction = ( SqlNotNullFunction )condition;
                    // Tests for non-empty text: the value is converted to a string, ISNULL turns
                    // null into an empty string, and the comparison with '' is false for both null
                    // and empty values; InvertMeaning flips the test.
                    var convertFunction = new SqlConvertFunction
                    {
                        Type = SqlDataTypes.String,
                        SqlObject = notNullFunction.InnerSql.SurroundWithBracket()
                    };
                    sql = (notNullFunction.InvertMeaning ? "NOT" : "") + String.Format(" ( ISNULL({0}, N'') <> N'') ", this.Write(convertFunction.SurroundWithBracket()));
                    break;
                case SqlConditionCaseFunction caseFunction1:
                    // A CASE with at least one WHEN branch is built from Body; with an empty body
                    // only the Else part is written, which then must be set.
                    if( caseFunction1.Body.Any() )
                    {
                        StringBuilder sb = new StringBuilder( " CASE\r\n" );
                        foreach( KeyValuePair<SqlConditionBase, SqlStatement> e in caseFunction1.Body )
                        {
                            sb.Append( " WHEN " )
                              .Append( this.Write( e.Key.SurroundWithBracket() ) )
                              .Append( " THEN " )
                              .AppendLine( this.Write( e.Value.SurroundWithBracket() ) );
                        }

                        if( caseFunction1.Else != null )
                        {
                            sb.Append( " ELSE " )
                              .AppendLine( this.Write( caseFunction1.Else.SurroundWithBracket() ) );
                        }

                        sb.AppendLine( "END" );
                        sql = sb.ToString();
                    }
                    else
                    {
                        sql = this.Write( caseFunction1.Else.SurroundWithBracket() );
                    }

                    // With FormatForCondition the CASE result is compared with 1, turning a CASE
                    // that yields 1 or 0 into a predicate: ((CASE ... END) = 1).
                    sql = String.Format( "{0}({1})",
                                         caseFunction1.InvertMeaning ? "NOT" : "",
                                         caseFunction1.FormatForCondition
                                             ? "(" + sql + ") = 1 "
                                             : sql );
                    break;
                case SqlCustomCondition customCondition:
                {
                    switch( customCondition.InnerStatement )
                    {
                        case SqlConstant sqlConstant:
                            // A constant becomes a fixed predicate: an Int32 is true when non-zero
                            // and any other value is cast to Boolean, so 0 gives (1=0) and 5 gives
                            // (1=1); a value that is neither int nor bool makes the cast throw.
                            sql = ( condition.InvertMeaning ? "NOT" : "" )
                                     + ( sqlConstant.Value is Int32
                                             ? ( (int)sqlConstant.Value ) != 0 ? "(1=1)" : "(1=0)"
                                             : ( Boolean )sqlConstant.Value ? "(1=1)" : "(1=0)" );
                            break;
                        // A scalar subquery is compared with 1 to make it a predicate;
                        // SqlExistsQuery is left to the default case because its text already
                        // starts with EXISTS.
                        case SqlSelectQuery scQuery when !( scQuery is SqlExistsQuery ):
                            sql = ( condition.InvertMeaning ? "NOT" : "" ) + "(" + this.Write( customCondition.InnerStatement ) + ") = 1";
                            break;
                        default:
                            sql = ( condition.InvertMeaning ? "NOT" : "" ) + "(" + this.Write( customCondition.InnerStatement ) + ")";
                            break;
                    }

                    break;
                }
                case SqlSwitchCaseFunction caseFunction2:
                {
                    var sb = new StringBuilder();
                    // Simple CASE on one value: CASE <switch> WHEN <constant> THEN <value> ...
                    // END, with no ELSE branch, so an unmatched value gives NULL.
                    sb.Append( " CASE " ).AppendLine( this.Write( caseFunction2.Switch ) );
                    foreach (KeyValuePair<SqlConstant,SqlStatement> e in caseFunction2.Body)
                    {
                        sb.Append(" WHEN ")
                            .Append(this.Write(e.Key.SurroundWithBracket()))
                            .Append(" THEN ")
                            .AppendLine(this.Write(e.Value.SurroundWithBracket()));
                    }

                    sb.AppendLine("END");
                    sql = sb.ToString();
                    break;
                }
                // An empty node with a follower writes only the follower, with a leading space and
                // no connective before it, and returns at once.
                case SqlConditionEmpty _ when condition.NextCondition != null:
                    sql = $" {this.Write( condition.NextCondition )}";
                    return sql;
                case SqlOktmoIncludesFunction oktmoIncludes:
                    // Returns at once, so a NextCondition chained after this node is not written.
                    // The child value must start with the parent value as returned by the database
                    // function dbo.fn_trimOktmo, which LIKE checks with the trailing %.
                    sql = String.Format( "{0} LIKE [dbo].[fn_trimOktmo]({1}) + '%'", this.Write(oktmoIncludes.ChildOktmo), this.Write(oktmoIncludes.ParentOktmo));
                    return sql;
            }

            // The connective's text goes between this node and the rest of the chain, giving for
            // example x = 1 AND y = 2.
            if( condition.NextCondition != null )
                sql += $" {condition.Connective} {this.Write( condition.NextCondition )}";

            return sql;
        }

        public override String Write( SqlUnionQuery unionQuery )
        {
            var rc = new StringBuilder();

            for( Int32 i = 0; i < unionQuery.Queries.Count; i++ )
            {
                rc.AppendLine( this.Write( unionQuery.Queries[i].Item2 ) );
                if( i != unionQuery.Queries.Count - 1 )
                {
                    // The kind stored with query i decides the keyword after it: Simple gives
                    // UNION, any other kind UNION ALL; the kind stored with the last query is
                    // never read.
                    rc.Append( "UNION" ).AppendLine( unionQuery.Queries[i].Item1 == SqlUnionQuery.UnionKind.Simple ? "" : " ALL" );
                }
            }

            return rc.ToString();
        }

        public override String Write( SqlUnionSimpleQuery unionQuery )
        {
            var rc = new StringBuilder();

            for( Int32 i = 0; i < unionQuery.Queries.Count; i++ )
            {
                // Each member query is followed on the same line by the written Alias when one is
                // set, and UNION separates the members.
                rc.Append( this.Write( unionQuery.Queries[i] ) ).AppendLine( unionQuery.Alias == null ? "" : this.Write( unionQuery.Alias ) );
                if( i != unionQuery.Queries.Count - 1 )
                {
                    rc.AppendLine( "UNION " );
                }
            }

            return rc.ToString();
        }

        /// <inheritdoc />
        public override String Write( SqlExistsQuery existsQuery )
        {
            // The cast makes the call reach the SqlSelectQuery overload instead of this one, so
            // the subquery is written once and wrapped in EXISTS ( ... ).
            return " EXISTS (" + this.Write( (SqlSelectQuery)existsQuery ) + ")";
        }

        /// <inheritdoc />
        public override String Write( SqlSelectQuery query )
        {
            var str = new StringBuilder();
            if( query.Precondition != null )
            {
                // вставляем начало запроса в начало строки
                str.Insert( 0, this.Write( query.Precondition ) );
            }

            // The semicolon before WITH ends any statement written before it, since T-SQL requires
            // the previous statement to be terminated before a common table expression.
            if( query.With.Count > 0 )
                str.Append( ";\r\nWITH " );

            if( query.With.Count > 0 )
            {
                // The first entry is written without a comma and every later one after a comma.
                // Each entry is its name, an optional column list, AS, and the union query in
                // parentheses.
                KeyValuePair<String, Tuple<SqlUnionQuery, ExtendableList<SqlAliasableObject>>> first = query.With.First();
                str.Append( first.Key );
                if( first.Value.Item2.Any() )
                {
                    str.Append( " (" );
                    str.Append( this.Write( first.Value.Item2[0] ) );
                    foreach( SqlAliasableObject listItem in first.Value.Item2.Skip( 1 ) )
                    {
                        str.Append( ", " ).Append( this.Write( listItem ) );
                    }

                    str.AppendLine( ") AS\r\n(" );
                }
                else
                {
                    // Without a column list only " AS (" is written.
                    str.Append( " AS (" );
                }

                str.AppendLine( this.Write( first.Value.Item1 ) );
                str.AppendLine( ")" );
                foreach( KeyValuePair<String, Tuple<SqlUnionQuery, ExtendableList<SqlAliasableObject>>> kvp in query.With.Skip( 1 ) )
                {
                    str.AppendLine( "," );
                    str.Append( kvp.Key );
                    if( kvp.Value.Item2.Any() )
                    {
                        str.Append( " (" );
                        str.Append( this.Write( kvp.Value.Item2[0] ) );
                        foreach( SqlAliasableObject listItem in kvp.Value.Item2.Skip( 1 ) )
                        {
                            str.Append( ", " ).Append( this.Write( listItem ) );
                        }

                        str.AppendLine( ") AS\r\n(" );
                    }
                    else
                    {
                        str.Append( " AS (" );
                    }

                    str.AppendLine( this.Write( kvp.Value.Item1 ) );
                    str.AppendLine( ")" );
                }
            }

            str.Append( "SELECT" );
            if( query.Distinct )
            {
                str.Append( " DISTINCT" );
            }

            // TOP is written only for positive values; 0 means no row limit.
            if( query.Top > 0 )
                str.Append( " TOP " ).Append( query.Top );
            // With no columns the query selects the constant 1, so the SELECT stays valid, for
            // example inside EXISTS where only the presence of rows matters.
            if( query.Columns.Any() )
            {
                str.Append( "\r\n\t" ).Append( this.Write( query.Columns[0] ) );
                foreach( SqlStatement column in query.Columns.Skip( 1 ) )
                {
                    str.Append( ",\r\n\t" ).Append( this.Write( column ) );
                }
            }
            else
                str.Append( " 1 " );

            // ORDER BY and paging text is collected here but appended only after FROM, WHERE and
            // GROUP BY, which matches the clause order T-SQL requires.
            var sqlPostAction = new StringBuilder();
            if( query.SortColumns.Any() )
            {
                sqlPostAction.Append( " ORDER BY " );
                SqlSortColumn sc = query.SortColumns[0];
                sqlPostAction.Append( sc.Column.Actual.Write( this ) );
                // Unspecified writes no keyword, leaving the server default ascending order for
                // that column.
                switch( sc.Direction )
                {
                    case SortOrder.Ascending:
                        sqlPostAction.Append( " ASC" );
                        break;
                    case SortOrder.Descending:
                        sqlPostAction.Append( " DESC" );
                        break;
                }

                foreach( SqlSortColumn sqlSortColumn in query.SortColumns.Skip( 1 ) )
                {
                    sqlPostAction.Append( ", " ).Append( sqlSortColumn.Column.Actual.Write( this ) );
                    switch( sqlSortColumn.Direction )
                    {
                        case SortOrder.Ascending:
                            sqlPostAction.Append( " ASC" );
                            break;
                        case SortOrder.Descending:
                            sqlPostAction.Append( " DESC" );
                            break;
                    }
                }
            }

            // Paging: RecordOffset 20 and RecordCount 10 end the query with OFFSET 20 ROWS FETCH
            // NEXT 10 ROWS ONLY. OFFSET needs an ORDER BY, so without sort columns the rows are
            // ordered by the UID column of the first FROM table.
            if( query.IncludeTotalRows )
            {
                if( !query.SortColumns.Any() )
                {
                    sqlPostAction.Append( "ORDER BY \"" + query.From.Tables[0].Table.GetIdentifier() + "\".\"UID\" " );
                }

                sqlPostAction.Append( $" OFFSET {query.RecordOffset} ROWS FETCH NEXT {query.RecordCount} ROWS ONLY " );
            }

            // T-SQL accepts ORDER BY in a subquery or view only with TOP or OFFSET;
            // WriteOffsetZero gives a sorted query that has neither TOP nor paging the clause
            // OFFSET 0 ROWS, which keeps every row.
            if( query.SortColumns.Any() && !query.IncludeTotalRows && query.Top == 0 && query.WriteOffsetZero )
            {
                sqlPostAction.Append( " OFFSET 0 ROWS " );
            }

            String postAction = sqlPostAction.ToString();

            str.Append( "\r\n" );
            // SELECT ... INTO #name is placed between the column list and FROM, creating a temp
            // table from the result.
            if( query.Into != null ) str.Append( "INTO #" ).AppendLine( query.Into );
            // Writing changes the query object: NOLOCK is switched off on the FROM tables that are
            // subqueries, and on every FROM table when a FOR clause is present, and the change
            // stays after this method returns.
            if( query.From != null )
            {
                IEnumerable<SqlFromTable> tables = query.From.Tables;
                if( query.For == null )
                {
                    tables = tables.Where( t => t.Table.Actual is SqlSelectQuery );
                }
                foreach( SqlFromTable table in tables )
                {
                    table.WithNoLock = false;
                }
                str.Append( "FROM " ).AppendLine( this.Write( query.From ) );
            }

            if( query.Condition != null )
            {
                String condition = this.Write( query.Condition );
                if( !String.IsNullOrWhiteSpace( condition ) ) str.Append( "WHERE " ).AppendLine( condition );
            }

            // GROUP BY repeats the underlying expression of each aliasable column without its
            // alias; columns of other statement types are left out of the grouping list.
            if( query.IsWithGrouping )
            {
                str.Append( "GROUP BY " );
                var columnsList = query.Columns.OfType<SqlAliasableObject>().ToArray();
                if( columnsList.Any() )
                {
                    str.Append( this.Write( columnsList[0].Actual ) );
                }

                foreach( var item in columnsList.Skip( 1 ) )
                {
                    str.Append( ", " ).Append( this.Write( item.Actual ) );
                }

                str.Append( "\r\n" );
            }

            str.AppendLine( postAction );
            if( query.For != null ) str.Append( "FOR " ).AppendLine( this.Write( query.For ) );
            // With AutoSelectFromInto a second SELECT reads the temp table back, ordered by the
            // _RowNum column, which the selected columns must therefore provide.
            if( query.Into != null && query.AutoSelectFromInto )
                str.Append( "\r\nSELECT * FROM #" ).AppendLine( query.Into ).AppendLine( "ORDER BY \"" + ROW_NUMBER + "\"" );

            // With a FOR clause the whole text written so far is wrapped in parentheses before the
            // postcondition is appended; without one the postcondition follows directly.
            if( query.Postcondition != null )
            {
                if( query.For != null )
                {
                    str.Insert( 0, "(" );
                    str.Append( ")" + this.Write( query.Postcondition ) );
                }
                else
                {
                    str.Append( this.Write( query.Postcondition ) );
                }
            }

            return str.ToString();
        }

        /// <inheritdoc />
        public override String Write( SqlFunctionCall functionCall )
        {
            // Writes [schema.]name(args) with quoted names. A null Parameters list writes a fixed
            // placeholder text between the parentheses, while an empty list writes name().
            var str = new StringBuilder();
            if( !string.IsNullOrWhiteSpace( functionCall.Scheme ) )
                str.Append( GetQuotedObjectName( functionCall.Scheme ) ).Append( "." );
            str.Append( GetQuotedObjectName( functionCall.Name ) ).Append( "(" );
            str.Append( functionCall.Parameters == null ? "Параметры не заданы" : string.Join( ",", functionCall.Parameters.Select( this.Write ).ToArray() ) );
            str.Append( ")" );
            return str.ToString();
        }

        /// <inheritdoc />
        public override string Write( SqlSimpleSelect simpleSelect )
        {
            return "SELECT " + simpleSelect.Statement.Write( this );
        }

        /// <inheritdoc />
        public override String Write( SqlConvertFunction function )
        {
            // The CONVERT target type is written through Write(SqlDataTypes), so String converts
            // to NVARCHAR(MAX) and DateTime to DATETIME2(7).
            return $" CONVERT({this.Write( function.Type )}, {this.Write( function.SqlObject.SurroundWithBracket())}) ";
        }

        /// <inheritdoc />
        public override String Write( SqlCastFunction function )
        {
            // Unlike CONVERT, the type is inserted through string interpolation of the Type value,
            // not through Write(SqlDataTypes).
            return $" CAST({this.Write( function.SqlObject.SurroundWithBracket() )} AS {function.Type}) ";
        }

        /// <inheritdoc />
        public override String Write( SqlComment comment )
        {
            return $"/*{comment.Comment}*/";
        }

        /// <inheritdoc />
        public override String Write( SqlConstantArray constantArray )
        {
            // Gives a parenthesized comma-separated list, the form used after IN: (1,2,3).
            return "(" + String.Join( ",", constantArray.Constants.Select( this.Write ) ) + ")";
        }

        /// <inheritdoc />
        public override String Write( SqlDeclareStatement declareStatement )
        {
            return $"DECLARE {this.Write( declareStatement.Parameter )} {this.Write( declareStatement.ParameterType )};";
        }

        /// <inheritdoc />
        public override String Write( SqlLeftFunction leftFunction )
        {
            return $" LEFT({this.Write( leftFunction.SqlObject )}, {this.Write( leftFunction.Length )})";
        }

        /// <inheritdoc />
        public override String Write( SqlRightFunction rightFunction )
        {
            return $" RIGHT({this.Write( rightFunction.SqlObject )}, {this.Write( rightFunction.Length )})";
        }

        /// <inheritdoc />
        public override String Write( SqlFormatFunction formatFunction )
        {
            return $" FORMAT({this.Write( formatFunction.SqlObject )}, {this.Write( formatFunction.Format )})";
        }

        /// <inheritdoc />
        public override String Write( SqlTrimRightFunction trimRightFunction )
        {
            String column = this.Write( trimRightFunction.SqlObject );
            String symbol = this.Write( trimRightFunction.SymbolToTrim );

            // Replaces every occurrence of the symbol with a space, trims the trailing spaces and
            // keeps that many leading characters of the original. For '120000' and '0': REPLACE
            // gives '12    ', RTRIM '12', LEN 2, LEFT gives '12'. Inner symbols stay: '102000'
            // gives '1 2', length 3, result '102'.
            String sql =
                $" LEFT({column}, LEN(RTRIM(REPLACE({column}, {symbol}, ' '))))";
            return sql;
        }

        /// <inheritdoc />
        public override String Write( SqlSubstringFunction substringFunction )
        {
            // The SqlStuffFunction case has to stay before the default one, otherwise a stuff call
            // would be written as SUBSTRING and lose its replacement text.
            switch( substringFunction )
            {
                case SqlStuffFunction stuffFunction:
                    return
                        $" STUFF({this.Write( stuffFunction.SqlObject )}, {this.Write( stuffFunction.Start )}, {this.Write( stuffFunction.Length )}, {this.Write( stuffFunction.ReplaceWith )})";
                default:
                    return
                        $" SUBSTRING({this.Write( substringFunction.SqlObject )}, {this.Write( substringFunction.Start )}, {this.Write( substringFunction.Length )})";
            }
        }

        /// <inheritdoc />
        public override String Write( SqlSignFunction signFunction )
        {
            return $" SIGN({this.Write( signFunction.SqlObject )})";
        }

        /// <inheritdoc />
        public override String Write( SqlRoundFunction roundFunction )
        {
            return $" ROUND({this.Write( roundFunction.SqlObject )}, {this.Write( roundFunction.Precision )})";
        }

        /// <inheritdoc />
        public override String Write( SqlPowerFunction powerFunction )
        {
            return $" POWER({this.Write( powerFunction.SqlObject )}, {this.Write( powerFunction.Power )})";
        }

        /// <inheritdoc />
        public override String Write( SqlMinFunction minFunction )
        {
            // A two-value minimum written as CASE, with each operand written twice. When either
            // operand is NULL the comparison is not true, so the second operand is returned: NULL
            // and 5 give 5, while 5 and NULL give NULL.
            return $" CASE WHEN {this.Write( minFunction.SqlObject )} < {this.Write( minFunction.SecondObject )} THEN {this.Write( minFunction.SqlObject )} ELSE {this.Write( minFunction.SecondObject )} END";
        }

        /// <inheritdoc />
        public override String Write( SqlMaxFunction maxFunction )
        {
            // Same CASE form with > for the maximum, with the same NULL handling: when the
            // comparison is not true the second operand is returned.
            return $" CASE WHEN {this.Write( maxFunction.SqlObject )} > {this.Write( maxFunction.SecondObject )} THEN {this.Write( maxFunction.SqlObject )} ELSE {this.Write( maxFunction.SecondObject )} END";
        }

        /// <inheritdoc />
        public override String Write( SqlAbsFunction absFunction )
        {
            return $" ABS({this.Write( absFunction.SqlObject )})";
        }

        /// <inheritdoc />
        public override String Write( SqlCharIndexFunction charIndexFunction )
        {
            return $" CHARINDEX({this.Write( charIndexFunction.SqlObject )}, {this.Write( charIndexFunction.SecondObject )})";
        }

        /// <inheritdoc />
        public override String Write( SqlDatePartFunction datePartFunction )
        {
            // The date part is written through the private Write(SqlDateParts), giving keywords
            // such as month, quarter or year.
            return $" DATEPART({this.Write( datePartFunction.DatePart )}, {this.Write( datePartFunction.SqlObject )})";
        }

        /// <inheritdoc />
        public override String Write( SqlDayFunction dayFunction )
        {
            return $" DAY({this.Write( dayFunction.SqlObject )})";
        }

        /// <inheritdoc />
        public override String Write( SqlYearFunction yearFunction )
        {
            return $" YEAR({this.Write( yearFunction.SqlObject )})";
        }

        /// <inheritdoc />
        public override String Write( SqlMonthFunction monthFunction )
        {
            return $" MONTH({this.Write( monthFunction.SqlObject )})";
        }

        /// <inheritdoc />
        public override String Write( SqlDateDiffFunction dateDiffFunction )
        {
            return $" DATEDIFF({this.Write( dateDiffFunction.DatePart )}, {this.Write( dateDiffFunction.SqlObject )}, {this.Write( dateDiffFunction.SecondDate )})";
        }

        /// <inheritdoc />
        public override String Write( SqlDateAddFunction dateAddFunction )
        {
            // Arguments follow the order DATEADD expects: the part, the amount to add, then the
            // date.
            return $" DATEADD({this.Write( dateAddFunction.DatePart )}, {this.Write( dateAddFunction.Duration )},{this.Write( dateAddFunction.SqlObject )})";
        }

        /// <inheritdoc />
        public override String Write( SqlWorkDaysDiffFunction workDaysDiffFunction )
        {
            // Calls the database function dbo.GetWorkdaysCount with the two dates; the counting
            // itself happens in that function on the server.
            return $" [dbo].[GetWorkdaysCount]({this.Write( workDaysDiffFunction.SqlObject )}, {this.Write( workDaysDiffFunction.SecondDate )})";
        }

        /// <inheritdoc />
        public override String Write( SqlWorkDaysAddFunction workDaysAddFunction )
        {
            return $" [dbo].[AddWorkdays]({this.Write( workDaysAddFunction.SqlObject )}, {this.Write( workDaysAddFunction.Duration )})";
        }

        /// <inheritdoc />
        public override string Write( SqlLengthFunction function )
        {
            function.SqlObject.SurroundWithBracket();
            return $" LEN({this.Write( function.SqlObject )})";
        }

        /// <inheritdoc />
        public override string Write( SqlConcatFunction function )
        {
            foreach( SqlStatement sqlStatement in function.ConcatingSqlStatements )
            {
                sqlStatement.SurroundWithBracket();
            }

            return $" CONCAT({string.Join( ",", function.ConcatingSqlStatements.Select( this.Write ) )})";
        }

        /// <inheritdoc />
        public override string Write( SqlNullIfFunction function )
        {
            return $" NULLIF({this.Write( function.SqlObject )}, {this.Write( function.SecondObject )})";
        }

        /// <inheritdoc />
        public override string Write( SqlIsNullFunction function )
        {
            // ISNULL returns the second value when the first is NULL; both operands are bracketed
            // before being written.
            return $" ISNULL({this.Write( function.SqlObject.SurroundWithBracket() )}, {this.Write( function.SecondObject.SurroundWithBracket() )})";
        }

        /// <inheritdoc />
        public override String Write( SqlDateFirstLastFunction firstLastFunction )
        {
            // Builds a DATETIMEFROMPARTS value for the first or last moment of the month, quarter
            // or year containing the date; the first moment has time 00:00:00.
            if( firstLastFunction.IsFirst )
            {
                if( firstLastFunction.DatePart == SqlDateParts.Month )
                    return $" DATETIMEFROMPARTS(DATEPART(year, {this.Write( firstLastFunction.SqlObject )}), DATEPART(month, {this.Write( firstLastFunction.SqlObject )}), 1, 0, 0, 0, 0)";
                // Quarter start: for month 8, (8 - 1) / 3 * 3 + 1 = 7 with integer division, so
                // the result is 1 July of that year at midnight.
                if( firstLastFunction.DatePart == SqlDateParts.Quarter )
                    return $" DATETIMEFROMPARTS(DATEPART(year, {this.Write( firstLastFunction.SqlObject )}), (DATEPART(month, {this.Write( firstLastFunction.SqlObject )}) - 1) / 3 * 3 + 1, 1, 0, 0, 0, 0)";
                if( firstLastFunction.DatePart == SqlDateParts.Year )
                    return $" DATETIMEFROMPARTS(DATEPART(year, {this.Write( firstLastFunction.SqlObject )}), 1, 1, 0, 0, 0, 0)";
            }
            else
            {
                // Month end: the last day comes from EOMONTH, and the time is set to 23:59:59 with
                // zero fractional seconds.
                if( firstLastFunction.DatePart == SqlDateParts.Month )
                    return $" DATETIMEFROMPARTS(DATEPART(year, {this.Write( firstLastFunction.SqlObject )}), DATEPART(month, {this.Write( firstLastFunction.SqlObject )}), DAY(EOMONTH({this.Write( firstLastFunction.SqlObject )})), 23, 59, 59, 0)";
                // Quarter end: for month 8 the month is (8 - 1) / 3 * 3 + 3 = 9, and EOMONTH
                // shifts the date by (12 - 8) % 3 = 1 month, reaching the last day of September,
                // the 30th.
                if( firstLastFunction.DatePart == SqlDateParts.Quarter )
                    return $" DATETIMEFROMPARTS(DATEPART(year, {this.Write( firstLastFunction.SqlObject )}), (DATEPART(month, {this.Write( firstLastFunction.SqlObject )}) - 1) / 3 * 3 + 3, DAY(EOMONTH({this.Write( firstLastFunction.SqlObject )}, (12 - MONTH({this.Write( firstLastFunction.SqlObject )})) % 3)), 23, 59, 59, 0)";
                if( firstLastFunction.DatePart == SqlDateParts.Year )
                    return $" DATETIMEFROMPARTS(DATEPART(year, {this.Write( firstLastFunction.SqlObject )}), 12, 31, 23, 59, 59, 0)";
            }

            // Any other date part falls back to the current server time.
            return " GETDATE()";
        }

        /// <inheritdoc />
        public override String Write( SqlGetDateFunction getDateFunction )
        {
            return " GETDATE() ";
        }

        /// <inheritdoc />
        public override String Write( SqlGetUtcDateFunction getUtcDateFunction )
        {
            return SqlConstants.UtcDateTimeFunctionName;
        }

        /// <summary>
        /// Возвращает диапазон преобразования
        /// </summary>
        private string Write( SqlDateParts datePart )
        {
            // Maps each part to its T-SQL keyword; a part not listed here gives an empty string.
            switch( datePart )
            {
                case SqlDateParts.D:
                    return "d";
                case SqlDateParts.Dd:
                    return "dd";
                case SqlDateParts.Day:
                    return "day";
                case SqlDateParts.Hh:
                    return "hh";
                case SqlDateParts.Hour:
                    return "hour";
                case SqlDateParts.Minute:
                    return "minute";
                case SqlDateParts.Month:
                    return "month";
                case SqlDateParts.Second:
                    return "second";
                case SqlDateParts.Year:
                    return "year";
                case SqlDateParts.Quarter:
                    return "quarter";
            }

            return "";
        }

        /// <inheritdoc />
        public override String Write( SqlLowerFunction function )
        {
            return $" LOWER({this.Write( function.SqlObject )}) ";
        }

        /// <inheritdoc />
        public override String Write( SqlUpperFunction function )
        {
            return $" UPPER({this.Write( function.SqlObject )}) ";
        }

        /// <inheritdoc />
        public override String Write( SqlIfFunction function )
        {
            // Writes a searched CASE with one WHEN; without Else, rows for which the condition is
            // not true get NULL.
            StringBuilder str = new StringBuilder( "CASE\r\n WHEN " );
            str.AppendLine( this.Write( function.Condition.SurroundWithBracket() ) );
            str.AppendLine( " THEN " );
            str.AppendLine( this.Write( function.Then.SurroundWithBracket() ) );
            if( function.Else != null )
            {
                str.AppendLine( " ELSE " );
                str.AppendLine( this.Write( function.Else.SurroundWithBracket() ) );
            }

            str.AppendLine( " END " );
            return str.ToString();
        }

        /// <inheritdoc />
        public override String Write( SqlOperation operation )
        {
            return $"{this.Write( operation.OperandA )} {this.Write( operation.Operator )} {this.Write( operation.OperandB )}";
        }

        private String Write( SqlOperator sqlOperator )
        {
            // Each operator carries its own surrounding spaces; an operator not listed writes
            // nothing, so the operands are then joined by spaces alone.
            switch( sqlOperator )
            {
                case SqlOperator.And:
                    return " AND ";
                case SqlOperator.Or:
                    return " OR ";
                case SqlOperator.Plus:
                    return " + ";
                case SqlOperator.Minus:
                    return " - ";
                case SqlOperator.Mutiply:
                    return " * ";
                case SqlOperator.Div:
                    return " / ";
                case SqlOperator.Mod:
                    return " % ";
                default:
                    return "";
            }
        }

        /// <inheritdoc />
        public override String Write( SqlReturnStatement returnStatement )
        {
            return $"return {this.Write( returnStatement.ReturnStatement.SurroundWithBracket() )};";
        }

        /// <inheritdoc />
        public override String Write( SqlRowNumberFunction rowNumberFunction )
        {
            // A ready Over statement is written as it is; otherwise the window is built from the
            // partition strings, which are written raw, and from the sort columns.
            if( rowNumberFunction.Over != null )
            {
                return $" ROW_NUMBER() OVER ({this.Write( rowNumberFunction.Over )})";
            }

            var sqlText = new StringBuilder();
            sqlText.Append( " ROW_NUMBER() OVER(" );
            if( rowNumberFunction.OverPartitionBy != null && rowNumberFunction.OverPartitionBy.Any() )
            {
                sqlText.Append( " PARTITION BY " );
                var first = true;
                foreach( String s in rowNumberFunction.OverPartitionBy )
                {
                    sqlText.AppendFormat( first ? "{0}" : ", {0}", s );
                    first = false;
                }
            }

            if( rowNumberFunction.OverOrderByColumns != null && rowNumberFunction.OverOrderByColumns.Any() )
            {
                sqlText.Append( " ORDER BY " );
                var first = true;
                foreach( SqlSortColumn s in rowNumberFunction.OverOrderByColumns )
                {
                    // Example: partition by a, sorting b Descending and c Unspecified, gives
                    // ROW_NUMBER() OVER( PARTITION BY a ORDER BY b DESC, c ) with c left to the
                    // default ascending order.
                    sqlText.AppendFormat( first ? "{0} {1}" : ", {0} {1}", this.Write( s.Column ), SqlServerAdapter._directions[s.Direction] );
                    first = false;
                }
            }

            sqlText.Append( ") " );
            return sqlText.ToString();
        }

        #endregion

        #region Functions that return variables

        /// <inheritdoc />
        public override String CreateVariable( String name )
        {
            // Variables and parameters in T-SQL carry the @ prefix: the name x gives @x.
            return $"@{name}";
        }
        #endregion

        #region Query Builders for different Database Schema Entities

        /// <summary>
        /// Builds one query over INFORMATION_SCHEMA that returns one row per column of every table
        /// of the given type, and one more for each further key constraint on the column; the
        /// numbered columns are read by position in GetTables and GetViews.
        /// </summary>
        private static SqlSelectQuery SqlSelectObjectsQuery( string tableType )
        {
            #region Создаем запрос.
            // COLUMNS is left-joined to key usage and to constraints, so a column in no key still
            // yields one row, with a null CONSTRAINT_TYPE. TABLES is the second FROM table and is
            // matched by name in WHERE, keeping only objects of tableType. Sorting by schema and
            // table keeps each object's rows together, which the readers rely on.
            SqlSelectQuery sqlQuery =
                new SqlSelectQuery
                {
                    From = new SqlFromClause(
                        new SqlFromTable( "COLUMNS", "cols", "INFORMATION_SCHEMA" )
                        {
                            Join = new SqlJoin( "KEY_COLUMN_USAGE", "tuse", "INFORMATION_SCHEMA" )
                                {
                                    JoinType = SqlJoinTypes.Left,
                                    Predicate = new SqlCondition( "tuse.COLUMN_NAME", SqlRelationOperators.Equal, "cols.COLUMN_NAME", false )
                                        .And( "tuse.TABLE_NAME", SqlRelationOperators.Equal, "cols.TABLE_NAME" ),
                                    Join = new SqlJoin( "TABLE_CONSTRAINTS", "tcons", "INFORMATION_SCHEMA" )
                                    {
                                        JoinType = SqlJoinTypes.Left,
                                        Predicate = new SqlCondition( "tcons.CONSTRAINT_NAME", SqlRelationOperators.Equal, "tuse.CONSTRAINT_NAME", false )
                                            .And( "tcons.TABLE_NAME", SqlRelationOperators.Equal, "cols.TABLE_NAME" )
                                    }
                                }
                        },
                        new SqlFromTable( "TABLES", "tabs", "INFORMATION_SCHEMA" ) ),
                    Columns =
                    {
                        //0
                        new SqlAliasableObject( new[] { "cols", "COLUMN_NAME" } ),
                        //1
                        new SqlAliasableObject( "IS_NULLABLE" ),
                        //2
                        new SqlAliasableObject( "DATA_TYPE" ),
                        //3
                        new SqlAliasableObject( "CHARACTER_MAXIMUM_LENGTH" ),
                        //4
                        new SqlAliasableObject( "NUMERIC_PRECISION" ),
                        //5
                        new SqlAliasableObject( "NUMERIC_SCALE" ),
                        //6
                        new SqlAliasableObject( new SqlCustomSql( "COLUMNPROPERTY(OBJECT_ID(cols.TABLE_CATALOG + cols.Table_Name), cols.COLUMN_NAME, 'IsIdentity')" ), "IS_IDENTITY"),
                        // 7
                        new SqlAliasableObject( "CONSTRAINT_TYPE" ),
                        // 8
                        new SqlAliasableObject( new[] { "cols", "TABLE_SCHEMA" } ),
                        // 9
                        new SqlAliasableObject( new[] { "cols", "TABLE_NAME" } ),
                        // 10
                        new SqlAliasableObject( new[] { "cols", "DATETIME_PRECISION" } )
                    },
                    Condition = new SqlCondition(
                        new SqlAliasableObject( new[] { "tabs", "Table_Type" } ),
                        SqlRelationOperators.Equal,
                        new SqlConstant( tableType ), false )
                        .And( new SqlCondition( new SqlAliasableObject( new[] { "tabs", "Table_NAME" } ),
                              SqlRelationOperators.Equal,
                              new SqlAliasableObject( new[] { "cols", "TABLE_NAME" } ),
                              false ) ),
                    SortColumns =
                    {
                        new SqlSortColumn { Column = new SqlAliasableObject( new[] { "cols", "TABLE_SCHEMA" } ) },
                        new SqlSortColumn { Column = new SqlAliasableObject( new[] { "cols", "TABLE_NAME" } ) }
                    }
                };

            #endregion

            return sqlQuery;
        }

        /// <inheritdoc />
        public override IEnumerable<SqlTable> GetTables()
        {
            // Reads the columns of base tables. Select writes and runs the query, and the reader
            // is closed in finally even if mapping a row throws.
            SqlSelectQuery sqlQuery = SqlSelectObjectsQuery("BASE TABLE");
            SqlSelectResult result = this.Select( sqlQuery );
            var reader = (SqlDataReader)result.Reader;
            var tables = new List<SqlTable>();

            try
            {
                if( reader.HasRows )
                {
                    while( reader.Read() )
                    {
                        String schema = reader.GetString(8);
                        String name = reader.GetString(9);

                        // Rows arrive sorted by schema and table, so comparing with the last table
                        // built is enough to tell when a new table starts.
                        var thisTable = tables.LastOrDefault();
                        if( thisTable == null || thisTable.Scheme != schema || thisTable.Name != name )
                        {
                            thisTable = new SqlTable { Name = name, Scheme = schema };
                            tables.Add( thisTable );
                        }

                        // A column in several key constraints comes once per constraint; it is
                        // added once.
                        if( thisTable.Columns.Any( c => c.Name == reader.GetString( 0 ) ) )
                            continue;

                        var col = new SqlColumn
                        {
                            Table = thisTable,
                            Name = reader.GetString(0),
                            DataType = this.GetTypeFromName( reader.GetString( 2 ) )
                        };
                        // Null numeric catalog values become 0. NUMERIC_PRECISION is a tinyint,
                        // read with GetByte, and DATETIME_PRECISION a smallint, read with
                        // GetInt16, which becomes 7 when null.
                        col.Length = reader.IsDBNull( 3 ) ? 0 : reader.GetInt32( 3 );
                        col.Nullable = reader.GetString( 1 ) == "YES";
                        col.Precision = reader.IsDBNull( 4 ) ? 0 : Convert.ToInt32( reader.GetByte( 4 ) );
                        col.Scale = reader.IsDBNull( 5 ) ? 0 : reader.GetInt32( 5 );
                        col.DateTimePrecision = !reader.IsDBNull( 10 ) ? reader.GetInt16( 10 ) : DEFAULT_DATETIME_PRECISION;
                        // The SQL type text is rebuilt from the mapped model type and sizes: a
                        // column of length 50 gives NVARCHAR(50), and length -1, which the catalog
                        // reports for max columns, gives NVARCHAR(MAX). A varchar column is
                        // described as NVARCHAR too.
                        col.SqlDataType = this.GetSqlNameForType( col ).ToUpper();
                        thisTable.Columns.Add( col );
                    }
                }
            }
            finally
            {
                result.Close();
            }

            // Keys are schema.name; ToDictionary throws if the same key appears twice.
            this.TablesDictionary = tables.ToDictionary(t => t.Scheme + "." + t.Name , t => t) ;
            return tables;
        }

        /// <inheritdoc />
        public override List<SqlView> GetViews()
        {
            // Same reading as GetTables, except that there is no duplicate-column check, so a view
            // column appearing in several key-constraint rows is added once per row.
            SqlSelectQuery sqlQuery = SqlSelectObjectsQuery("VIEW");
            SqlSelectResult result = this.Select( sqlQuery );
            var reader = (SqlDataReader)result.Reader;
            var views = new List<SqlView>();

            try
            {
                if( reader.HasRows )
                {
                    while( reader.Read() )
                    {
                        String schema = reader.GetString(8);
                        String name = reader.GetString(9);

                        var currentView = views.LastOrDefault();
                        if( currentView == null || currentView.Scheme != schema || currentView.Name != name )
                        {
                            currentView = new SqlView { Name = name, Scheme = schema };
                            views.Add( currentView );
                        }

                        var col = new SqlColumn
                        {
                            Table = currentView,
                            Name = reader.GetString( 0 ),
                            DataType = this.GetTypeFromName( reader.GetString( 2 ) )
                        };
                        col.Length = reader.IsDBNull( 3 ) ? 0 : reader.GetInt32( 3 );
                        col.Nullable = reader.GetString( 1 ) == "YES";
                        col.Precision = reader.IsDBNull( 4 ) ? 0 : Convert.ToInt32( reader.GetByte( 4 ) );
                        col.Scale = reader.IsDBNull( 5 ) ? 0 : reader.GetInt32( 5 );
                        col.DateTimePrecision = !reader.IsDBNull( 10 ) ? reader.GetInt16( 10 ) : DEFAULT_DATETIME_PRECISION;
                        col.SqlDataType = this.GetSqlNameForType( col ).ToUpper();
                        currentView.Columns.Add( col );
                    }
                }
            }
            finally
            {
                result.Close();
            }

            this.ViewsDictionary = views.ToDictionary(t => t.Scheme + "." + t.Name , t => t);
            return views;
        }

        /// <inheritdoc />
        public override List<SqlFunction> GetFunctions()
        {
            // RIGHT OUTER JOIN keeps functions without parameters, with null parameter columns;
            // ORDER BY keeps each function's rows together and in parameter order.
            var query = "SELECT func.SPECIFIC_NAME AS FunctionName, func.ROUTINE_SCHEMA, func.DATA_TYPE AS ReturnType, func.ROUTINE_DEFINITION, \r\n" +
                        "PARAMETER_NAME, params.DATA_TYPE, params.CHARACTER_MAXIMUM_LENGTH, params.NUMERIC_PRECISION, params.NUMERIC_SCALE \r\n" +
                        "FROM INFORMATION_SCHEMA.PARAMETERS params \r\n" +
                        "RIGHT OUTER JOIN INFORMATION_SCHEMA.ROUTINES func on func.ROUTINE_NAME = params.SPECIFIC_NAME WHERE ROUTINE_TYPE = 'Function'\r\n" +
                        "ORDER BY ROUTINE_SCHEMA, ROUTINE_NAME, params.ORDINAL_POSITION";
            SqlSelectResult result = this.Select( query );
            var reader = (SqlDataReader)result.Reader;
            var functions = new List<SqlFunction>();
            try
            {
                if( reader.HasRows )
                {
                    while( reader.Read() )
                    {
                        String schema = reader.GetString( 1 );
                        String name = reader.GetString( 0 );
                        var function = functions.LastOrDefault();
                        // A new function starts when schema or name differs from the previous
                        // row's; its return type and body are taken from that first row only.
                        if( function == null || function.Scheme != schema || function.Name != name )
                        {
                            function = new SqlFunction { Name = name, Scheme = schema,
                                                         ReturnType = this.GetTypeFromName( reader.GetString( 2 ) ),
                                                         Body = new SqlCustomSql( reader.GetString( 3 ) ) };
                            functions.Add( function );
                         }

                        String param = reader.IsDBNull( 4 ) ? null : reader.GetString( 4 );
                        // Rows whose parameter name is null or blank add no parameter; the @ is
                        // removed from the remaining names, so @id is stored as id.
                        if ( !string.IsNullOrWhiteSpace( param ) )
                        {
                            function.Parameters.Add( new SqlFunctionParameter
                                                     {
                                                         Name = param.Replace( "@", "" ),
                                                         ParameterType = this.GetTypeFromName( reader.GetString( 5 ) )
                                                     } );
                        }
                        
                    }
                }
            }
            finally
            {
                result.Close();
            }

            this.FunctionsDictionary = functions.ToDictionary(t => t.Scheme + "." + t.Name , t => t);
            return functions;
        }

        /// <inheritdoc />
        protected override IEnumerable<SqlIndex> GetIndexes()
        {
            // One row per index column; heaps and rows with no table name are filtered out, and
            // ordering by schema, table and index name brings the rows of one index together.
            const string query = "select tab.name as tableName, sch.name as SchemaName,  ind.name as indexName, ind.is_unique, tcols.name as columnName, ind.filter_definition as filter, cols.is_descending_key as isDesc, ind.type_desc from \r\n" +
                               "sys.index_columns cols \r\n" +
                               "left join sys.indexes as ind on cols.object_id = ind.object_id and cols.index_id = ind.index_id\r\n" +
                               "left join sys.columns tcols on cols.object_id = tcols.object_id and cols.column_id = tcols.column_id \r\n" +
                               "left join sys.tables tab on cols.object_id = tab.object_id\r\n" +
                               "left join sys.schemas sch on sch.schema_id = tab.schema_id\r\n" +
                               "where ind.type_desc <> 'HEAP' and tab.name is not null\r\n" +
                               "order by SchemaName, tableName, indexName";

            SqlSelectResult result = this.Select( query );
            var reader = (SqlDataReader)result.Reader;
            var indexes = new List<SqlIndex>();
            try
            {
                if( reader.HasRows )
                {
                    while( reader.Read() )
                    {
                        String tableName = reader.GetString( 0 );
                        String schema = reader.GetString( 1 );
                        String name = reader.GetString( 2 );
                        bool isClustered = reader.GetString( 7 ) == "CLUSTERED";
                        var index = indexes.LastOrDefault();
                        if( index == null || index.Scheme != schema || index.Name != name )
                        {
                            index = new SqlIndex{ Name = name, Scheme = schema};
                            index.IsUnique = !reader.IsDBNull( 3 ) && reader.GetBoolean( 3 );
                            index.IsClustered = isClustered;
                            // The owning table is resolved through GetTable, and each index column
                            // is then found by name on that table; the filter definition, when
                            // present, is kept as raw SQL.
                            index.Table = this.GetTable( schema, tableName);
                            index.Where = reader.IsDBNull( 5 ) ? null : new SqlCustomCondition{InnerStatement = new SqlCustomSql(reader.GetString(5))};
                            indexes.Add( index );
                        }

                        index.Items.Add( new SqlIndexItem
                                         {
                                             Column = index.Table.GetColumnByName( reader.GetString( 4 ) ),
                                             Order = !reader.IsDBNull( 6) && reader.GetBoolean( 6) ? IndexOrders.DESC : IndexOrders.ASC
                                         } );
                    }
                }
            }
            finally
            {
                result.Close();
            }

            // Keys are schema.table.index; ToDictionary throws if the same key appears twice.
            this.IndexDictionary = indexes.ToDictionary( t => t.Scheme + "." + t.Table.Name + "." + t.Name, t => t );
            return indexes;
        }

        /// <inheritdoc />
        protected override IEnumerable<SqlStoredProcedure> GetStoredProcedures()
        {
            // Same shape as the function query, filtered to procedures; RIGHT OUTER JOIN keeps
            // procedures without parameters, and ORDER BY keeps each procedure's rows together in
            // parameter order.
            const string query = "select func.SPECIFIC_NAME as FunctionName, func.ROUTINE_SCHEMA,  func.ROUTINE_DEFINITION, \r\n" +
                               "PARAMETER_NAME, params.DATA_TYPE, params.CHARACTER_MAXIMUM_LENGTH, params.NUMERIC_PRECISION, params.NUMERIC_SCALE, params.PARAMETER_MODE\r\n" +
                               "from INFORMATION_SCHEMA.PARAMETERS params \r\n" +
                               "right outer join INFORMATION_SCHEMA.ROUTINES func on func.ROUTINE_NAME = params.SPECIFIC_NAME \r\n" +
                               "where ROUTINE_TYPE = 'PROCEDURE' \r\n" +
                               "order by ROUTINE_SCHEMA, ROUTINE_NAME, params.ORDINAL_POSITION";
            SqlSelectResult result = this.Select( query );
            var reader = (SqlDataReader)result.Reader;
            var procedures = new List<SqlStoredProcedure>();
            try
            {
                if( reader.HasRows )
                {
                    while( reader.Read() )
                    {
                        String schema = reader.GetString( 1 );
                        String name = reader.GetString( 0 );
                        var proc = procedures.LastOrDefault();
                        if( proc == null || proc.Scheme != schema || proc.Name != name )
                        {
                            proc = new SqlStoredProcedure
                                   {
                                       Name = name,
                                       Scheme = schema,
                                       Body = new SqlCustomSql( reader.GetString( 2 ) )
                                   };
                            procedures.Add( proc );
                        }

                        // Rows whose parameter name is null or blank add no parameter; the @ is
                        // removed from the names that remain.
                        String param = reader.IsDBNull( 3 ) ? null : reader.GetString( 3 );
                        if( !string.IsNullOrWhiteSpace( param ) )
                        {
                            proc.Parameters.Add( new SqlFunctionParameter
                                                 {
                                                     Name = param.Replace( "@", "" ),
                                                     ParameterType = this.GetTypeFromName( reader.GetString( 4 ) )
                                                 } );
                        }
                    }
                }
            }
            finally
            {
                result.Close();
            }

            this.StoredProcedureDictionary = procedures.ToDictionary( t => t.Scheme + "." + t.Name, t => t );
            return procedures;
        }

        /// <inheritdoc />
        protected override IEnumerable<SqlForeignKey> GetForeignKeys()
        {
            // One row per column pair of each foreign key; no ORDER BY is needed because each row
            // builds its own SqlForeignKey.
            const string query = "select sch.name as SchemaName,tab.name as tableName, tcols.name as columnName, keys.name as keyName, schR.name as SchemaNameR, tabR.name as tableNameR, tcolsR.name as refColumn  from sys.foreign_key_columns as cols\r\n" +
                               "left join sys.foreign_keys as keys on cols.constraint_object_id = keys.object_id\r\n" +
                               "left join sys.columns tcols on cols.parent_object_id = tcols.object_id and cols.parent_column_id = tcols.column_id\r\n" +
                               "left join sys.tables tab on cols.parent_object_id = tab.object_id\r\n" +
                               "left join sys.schemas sch on sch.schema_id = tab.schema_id\r\n" +
                               "left join sys.columns tcolsR on cols.referenced_object_id = tcolsR.object_id and cols.referenced_column_id = tcolsR.column_id\r\n" +
                               "left join sys.tables tabR on cols.referenced_object_id = tabR.object_id\r\n" +
                               "left join sys.schemas schR on schR.schema_id = tabR.schema_id";

            SqlSelectResult result = this.Select( query );
            var reader = (SqlDataReader)result.Reader;
            var foreignKeys = new List<SqlForeignKey>();
            try
            {
                if( reader.HasRows )
                {
                    while( reader.Read() )
                    {
                        String schema = reader.GetString( 0 );
                        String table = reader.GetString( 1 );
                        String column = reader.GetString( 2 );
                        String key = reader.GetString( 3 );
                        String schemaR = reader.GetString( 4 );
                        String tableR = reader.GetString( 5 );
                        String columnR = reader.GetString( 6 );
                        // Both ends are resolved through GetTable and GetColumnByName, so the
                        // tables on both sides must be reachable through GetTable.
                        var sqlFk = new SqlForeignKey
                                  {
                                      Name = key,
                                      ColumnFrom = this.GetTable( schema, table ).GetColumnByName( column ),
                                      ColumnTo = this.GetTable( schemaR, tableR ).GetColumnByName( columnR )
                                  };

                        foreignKeys.Add( sqlFk );
                    }
                }
            }
            finally
            {
                result.Close();
            }

            // Keys are "schema.table.key"; a foreign key with several columns is kept once, by
            // the first of its column pairs read.
            this.ForeignKeysDictionary = foreignKeys.GroupBy( fk => fk.ColumnFrom.Table.Scheme + "." + fk.ColumnFrom.Table.Name + "." + fk.Name ).ToDictionary( g => g.Key, g => g.First() );
            return foreignKeys;
        }

        protected override IEnumerable<SqlPrimaryKey> GetPrimaryKeys()
        {
            // Lists each primary-key column with its constraint, table and schema; the rows come
            // back without an ORDER BY.
            const string query = @"select k.CONSTRAINT_NAME, k.TABLE_NAME, k.COLUMN_NAME, K.TABLE_SCHEMA from INFORMATION_SCHEMA.KEY_COLUMN_USAGE k  
join INFORMATION_SCHEMA.TABLE_CONSTRAINTS t on k.TABLE_NAME = t.TABLE_NAME and k.CONSTRAINT_NAME = t.CONSTRAINT_NAME
where t.CONSTRAINT_TYPE = 'PRIMARY KEY'";
            SqlSelectResult result = this.Select( query );
            var reader = (SqlDataReader)result.Reader;
            var foreignKeys = new List<SqlPrimaryKey>();
            try
            {
                if( reader.HasRows )
                {
                    while( reader.Read() )
                    {
                        String tableName = reader.GetString( 1 );
                        String name = reader.GetString( 0 );
                        String column = reader.GetString( 2 );
                        String scheme = reader.GetString( 3 );
                        var pk = foreignKeys.LastOrDefault();
                        // A new key starts whenever the constraint name differs from the previous
                        // row's; its table is looked up in Tables by name and schema, and First
                        // throws if no entry matches.
                        if ( pk == null || pk.Name != name ) {
                            pk = new SqlPrimaryKey
                                 {
                                     Name = name,
                                     Table = Tables.First( t => t.Value.Name == tableName && t.Value.Scheme == scheme ).Value
                                 };
                            foreignKeys.Add( pk );
                        }

                        // Columns are added in the order the rows arrive.
                        pk.Columns.Add( pk.Table.GetColumnByName( column ) );
                    }
                }
            }
            finally
            {
                result.Close();
            }
            // At most one primary key per table, keyed schema.table; a second key for the same
            // table makes ToDictionary throw.
            this.PrimaryKeysDictionary = foreignKeys.ToDictionary( fk => fk.Table.Scheme + "." + fk.Table.Name, fk => fk );
            return foreignKeys;
        }

        protected override IEnumerable<SqlUserType> GetUserTypes()
        {
            // Reads the columns of user table types. Matching sys.types on user_type_id =
            // system_type_id picks the built-in type row, so the base type name is read even for
            // columns of alias types.
            const string query = @"select tt.name, s.name as scheme, c.name as ColumnName, c.max_length, c.precision, c.scale, o.name from sys.table_types as tt
join sys.schemas as s on  s.schema_id = tt.schema_id
join sys.columns as c on c.object_id = tt.type_table_object_id
join sys.types as o on o.system_type_id= c.system_type_id and o.user_type_id = c.system_type_id
order by tt.name, s.name";
            SqlSelectResult result = this.Select( query );
            var reader = (SqlDataReader)result.Reader;
            var tableTypes = new List<SqlUserType>();
            try
            {
                if( reader.HasRows )
                {
                    while( reader.Read() )
                    {
                        String schema = reader.GetString( 1 );
                        String name = reader.GetString( 0 );
                        var tableType = tableTypes.LastOrDefault();
                        if( tableType == null || tableType.Scheme != schema || tableType.Name != name )
                        {
                            tableType = new SqlUserType { Name = name, Scheme = schema };
                            tableTypes.Add( tableType );
                        }

                        String colName = reader.GetString( 2 );
                        // max_length is a smallint counted in bytes, while precision and scale are
                        // tinyints; for nvarchar columns the byte length is twice the character
                        // count.
                        int colMaxLength = reader.IsDBNull( 3 ) ? 0 : reader.GetInt16( 3 );
                        int colPrecision = reader.IsDBNull( 4 ) ? 0 : Convert.ToInt32( reader.GetByte( 4 ) );
                        int colScale = reader.IsDBNull( 5 ) ? 0 : reader.GetByte( 5 );
                        String colType = reader.GetString( 6 );
                        // Columns of table types are always marked nullable here, whatever the
                        // catalog says.
                        var col = new SqlColumn { Name = colName, DataType = this.GetTypeFromName( colType ), Nullable = true };
                        col.Length = colMaxLength;
                        col.Precision = colPrecision;
                        col.Scale = colScale;
                        col.SqlDataType = this.GetSqlNameForType( col ).ToUpper();
                        tableType.Columns.Add( col );
                    }
                }
            }
            finally
            {
                result.Close();
            }

            this.UserTypesDictionary = tableTypes.ToDictionary( t => t.Scheme + "." + t.Name, t => t );
            return tableTypes;
        }

        protected override IEnumerable<SqlDefaultConstraint> GetDefaultConstraints()
        {
            // Each default constraint belongs to one column and yields one row; the owning table
            // is found in Tables by name and table schema, and First throws if no entry matches.
            const string query = @"select dc.name, s.name as scheme, definition, o.name as tableName, s1.name as tableScheme, co.name as ColumnName  from sys.default_constraints as dc
join sys.schemas as s on  s.schema_id = dc.schema_id
join sys.objects as o on o.object_id = dc.parent_object_id
join sys.schemas as s1 on  s1.schema_id = o.schema_id
join sys.columns as co on co.column_id = dc.parent_column_id and co.object_id = o.object_id";
            SqlSelectResult result = this.Select( query );
            var reader = (SqlDataReader)result.Reader;
            var constraints = new List<SqlDefaultConstraint>();
            try
            {
                if( reader.HasRows )
                {
                    while( reader.Read() )
                    {
                        String tableName = reader.GetString( 3 );
                        String name = reader.GetString( 0 );
                        String colName = reader.GetString( 5 );
                        String schema = reader.GetString( 1 );
                        String tablescheme = reader.GetString( 4 );
                        string defenition = reader.GetString( 2 );
                        var constraint = constraints.LastOrDefault();
                        if ( constraint == null || constraint.Name != name ) {
                            constraint = new SqlDefaultConstraint
                                         {
                                             Name = name,
                                             Scheme = schema,
                                             Defifnition = defenition,
                                             Table = Tables.First( t => t.Value.Name == tableName && t.Value.Scheme == tablescheme ).Value
                                         };
                            constraints.Add( constraint );
                        }

                        // Column is reassigned on every row, so the last row read for a constraint
                        // decides it.
                        constraint.Column = constraint.Table.GetColumnByName( colName );
                    }
                }
            }
            finally
            {
                result.Close();
            }

            // Keyed by schema.table.column, so at most one default constraint per column.
            this.DefaultConstraintsDictionary = constraints.ToDictionary( fk => fk.Table.Scheme + "." + fk.Table.Name + "." + fk.Column.Name, fk => fk );
            return constraints;
        }

        protected override IEnumerable<SqlUniqueConstraint> GetUniqueConstraints()
        {
            // Ordered by table, constraint and key position, so a constraint's columns arrive
            // together and in key order.
            const string query = @"select tt.name, s.name as scheme, o.name as tableName, i.is_descending_key, i.is_included_column, co.name as columnName  from sys.key_constraints as tt 
join sys.schemas as s on s.schema_id = tt.schema_id
join sys.objects as o on o.object_id = tt.parent_object_id
join sys.index_columns as i on i.object_id = tt.parent_object_id and tt.unique_index_id = i.index_id
join sys.columns as co on co.column_id = i.column_id and co.object_id = tt.parent_object_id
where tt.type_desc = 'UNIQUE_CONSTRAINT' 
order by o.name, tt.name, i.key_ordinal";
            SqlSelectResult result = this.Select( query );
            var reader = (SqlDataReader)result.Reader;
            var constraints = new List<SqlUniqueConstraint>();
            try
            {
                if( reader.HasRows )
                {
                    while( reader.Read() )
                    {
                        String name = reader.GetString( 0 );
                        String schema = reader.GetString( 1 );
                        String tableName = reader.GetString( 2 );

                        bool desk = reader.GetBoolean( 3 );
                        bool include = reader.GetBoolean( 4 );
                        String colName = reader.GetString( 5 );
                        var constraint = constraints.LastOrDefault();
                        if ( constraint == null || constraint.Name != name ) {
                            constraint = new SqlUniqueConstraint
                                         {
                                             Name = name,
                                             Scheme = schema,
                                             Table = Tables.First( t => t.Value.Name == tableName && t.Value.Scheme == schema ).Value
                                         };
                            constraints.Add( constraint );
                        }

                        // Included columns go to IncludeColumns and key columns to Columns, both
                        // with their sort direction.
                        if ( !include) {
                            constraint.Columns.Add( new SqlIndexItem{ Column = constraint.Table.GetColumnByName( colName ), Order = desk ? IndexOrders.DESC : IndexOrders.ASC} );
                        }
                        else {
                            constraint.IncludeColumns.Add( new SqlIndexItem{ Column = constraint.Table.GetColumnByName( colName), Order = desk ? IndexOrders.DESC : IndexOrders.ASC} );
                        }

                        
                    }
                }
            }
            finally
            {
                result.Close();
            }

            this.UniqueConstraintsDictionary = constraints.ToDictionary( fk => fk.Table.Scheme + "." + fk.Table.Name + "." + fk.Name, fk => fk );
            return constraints;
        }

        #endregion

        #region Query Builders
        protected override String WriteChangeColumnType( SqlColumn col )
        {
            // Produces, for example, ALTER TABLE <schema>.<table> ALTER COLUMN <column> INT NOT
            // NULL, with the type text taken from SqlDataType.
            StringBuilder str = new StringBuilder( string.Format( "ALTER TABLE {0}.{1}", GetQuotedObjectName( col.Table.Scheme ), GetQuotedObjectName( col.Table.Name ) ) );
            str.Append( string.Format( " ALTER COLUMN {0}", GetQuotedObjectName( col.Name ) ) );
            // The column is redefined in full, so nullability must be set on the model; the
            // DEFAULT is left out, as DEFAULT inside ALTER COLUMN is not valid T-SQL.
            str.Append( string.Format( " {0} {1} NULL", col.SqlDataType, ( col.Nullable ? "" : "NOT" ) ) );
            return str.ToString();
        }

        protected override String WriteCreateTable( SqlTable table )
        {
            // Output is CREATE TABLE <schema>.<name> followed by the column definitions from
            // GetCreateColumnText, one per line and comma-separated; a table with no columns gets
            // empty parentheses.
            StringBuilder str = new StringBuilder( "CREATE TABLE " );
            str.Append( GetQuotedObjectName( table.Scheme ) ).Append( "." ).AppendLine( GetQuotedObjectName( table.Name ) );
            str.Append( "(\r\n\t" );
            if( table.Columns.Any() )
            {
                str.Append( this.GetCreateColumnText( table.Columns[0] ) );
            }

            foreach( SqlColumn column in table.Columns.Skip( 1 ) )
            {
                str.Append( ",\r\n\t" ).Append( this.GetCreateColumnText( column ) );
            }

            str.AppendLine( "\r\n)" );
            return str.ToString();
        }

        protected override String WriteCreateFunction( SqlFunction function )
        {
            StringBuilder str = new StringBuilder( "CREATE FUNCTION " );
            str.Append( GetQuotedObjectName( function.Scheme ) ).Append( "." ).AppendLine( GetQuotedObjectName( function.Name ) );
            str.AppendLine( "(" );

            str.AppendLine( string.Join( ",", function.Parameters.Select( this.Write ).ToArray() ) );

            str.AppendLine( ")" );

            str.Append( "RETURNS " ).AppendLine( this.Write( function.ReturnType ) );

            // An inline function writes AS without BEGIN and END, so its body must be a single
            // RETURN statement; other functions get AS BEGIN ... END around the body.
            str.AppendLine( function.InlineFunction ? "AS " : "AS BEGIN" );
            str.AppendLine( this.Write( function.Body ) );

            str.AppendLine( function.InlineFunction ? "" : "END" );

            return str.ToString();
        }

        protected override String WriteCreateProcedure( SqlStoredProcedure procedure )
        {
            StringBuilder str = new StringBuilder( "CREATE PROCEDURE " );
            str.Append( GetQuotedObjectName( procedure.Scheme ) ).Append( "." ).AppendLine( GetQuotedObjectName( procedure.Name ) );

            // The parenthesized parameter list is written only when the procedure has parameters.
            if( procedure.Parameters.Count > 0 )
            {
                str.AppendLine( "(" );

                str.AppendLine( string.Join( ",", procedure.Parameters.Select( this.Write ).ToArray() ) );

                str.AppendLine( ")" );
            }

            str.AppendLine( "AS" );

            str.AppendLine( this.Write( procedure.Body ) );

            return str.ToString();
        }

        /// <inheritdoc />
        protected override String WriteCreateView( SqlView view, SqlQueryBase query )
        {
            var str = new StringBuilder( "CREATE View " );
            str.Append( GetQuotedObjectName( view.Scheme ) ).Append( "." ).Append( GetQuotedObjectName( view.Name ) );
            // A persistent view is created WITH SCHEMABINDING, which ties it to the objects it
            // reads so they cannot be changed in ways that break it.
            if( view.IsPersistentView )
            {
                str.Append( " WITH SCHEMABINDING " );
            }

            str.AppendLine( " AS " );
            str.AppendLine( this.Write( query ) );
            return str.ToString();
        }

        protected override String WriteCreatePrimaryKey( SqlPrimaryKey key )
        {
            // Key columns are listed ascending and the key is placed ON [PRIMARY] with a fixed
            // option list that includes FILLFACTOR 60; IsNonClustered chooses between NONCLUSTERED
            // and CLUSTERED.
            return $@"ALTER TABLE [{key.Table.Scheme}].[{key.Table.Name}] ADD  CONSTRAINT [{key.Name}] PRIMARY KEY {( key.IsNonClustered ? "NONCLUSTERED" : "CLUSTERED" )} 
(
	{string.Join( ",", key.Columns.Select( col => $@" {col.Name} ASC" ) )}
)WITH (PAD_INDEX  = ON, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, 
ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON, FILLFACTOR = 60) ON [PRIMARY]";
        }

        protected override String WriteRemoveTable( string scheme, string name )
        {
            return "DROP TABLE " + GetQuotedObjectName( scheme ) + "." + GetQuotedObjectName( name );
        }

        #region Helpers: protected

        protected override String WriteCreateColumn( SqlColumn col )
        {
            // A blank schema falls back to dbo; any other schema is quoted by GetQuotedObjectName.
            return $"ALTER TABLE {(String.IsNullOrWhiteSpace(col.Table.Scheme) ? "dbo" : GetQuotedObjectName(col.Table.Scheme))}.{GetQuotedObjectName( col.Table.Name )} ADD {this.GetCreateColumnText( col )}";
        }

        #endregion

        #endregion

        protected override string WriteCreateIndex( SqlIndex index )
        {
            // The name goes through CreateOrGetMappingIfNameIsLong; WriteAddIndexProperty and
            // WriteRemoveIndex make the same call, so all three statements refer to the same
            // server-side index name.
            String newIndexName = this.CreateOrGetMappingIfNameIsLong( index.Name, "" );
            StringBuilder str = new StringBuilder( $"CREATE " );
            if( index.IsUnique )
            {
                str.Append( " UNIQUE " );
            }

            str.Append( index.IsClustered ? " CLUSTERED " : " NONCLUSTERED " );

            str.Append( " INDEX " );
            str.Append( '\"' ).Append( newIndexName ).Append( '\"' );
            str.Append( " ON " ).Append( GetQuotedObjectName( index.Scheme ) );
            str.Append( "." ).Append( GetQuotedObjectName( index.Table.Name ) );
            str.AppendLine( " (" );
            // Each key column is double-quoted and followed by its Order value, ASC or DESC.
            str.AppendLine( string.Join( ",", index.Items.Select( item => ( '\"' + item.Column.Name + "\" " + item.Order )).ToArray() ) );

            str.AppendLine( ")" );

            // A Where condition makes the index filtered, covering only the rows that satisfy it.
            if( index.Where != null )
            {
                str.Append( "WHERE " ).AppendLine( this.Write( index.Where ) );
            }

            str.AppendLine( "WITH (PAD_INDEX  = ON, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON, FILLFACTOR = 60) ON [PRIMARY]" );
            return str.ToString();
        }

        protected override string WriteAddIndexProperty( SqlIndex index, string name, string value )
        {
            String newIndexName = this.CreateOrGetMappingIfNameIsLong( index.Name, "" );
            StringBuilder str = new StringBuilder( "EXEC sys.sp_addextendedproperty " );
            str.AppendFormat( "@name=N'{0}', ", name );
            // Single quotes in the value are doubled, so it's becomes it''s inside N'...'; the
            // property name, schema and table name are inserted as they are.
            str.AppendFormat( "@value=N'{0}', ", value.Replace( "'", "''" ) );
            str.AppendFormat( "@level0type=N'SCHEMA', @level0name=N'{0}', ", index.Scheme );
            str.AppendFormat( "@level1type=N'TABLE', @level1name=N'{0}', ", index.Table.Name );
            str.AppendFormat( "@level2type=N'INDEX', @level2name=N'{0}'", newIndexName );
            return str.ToString();
        }

        protected override String WriteRemoveIndex( SqlIndex index )
        {
            String newIndexName = this.CreateOrGetMappingIfNameIsLong( index.Name, "" );
            StringBuilder str = new StringBuilder( "DROP INDEX \"" );
            str.Append( newIndexName ).Append( "\"" );
            str.Append( " ON " ).Append( GetQuotedObjectName( index.Scheme ) )
               .Append( "." ).Append( GetQuotedObjectName( index.Table.Name ) ).AppendLine( " " );
            return str.ToString();
        }

        protected override String WriteRemoveForeignKey( SqlForeignKey key )
        {
            // Uses the short form DROP <name>, which T-SQL treats as DROP CONSTRAINT.
            return $"alter table {this.WriteTableName( key.ColumnFrom.Table )} drop {GetQuotedObjectName( key.Name )}";
        }

        protected override string WriteRemovePrimaryKey( SqlPrimaryKey key )
        {
            return $@"ALTER TABLE {this.WriteTableName( key.Table )} DROP CONSTRAINT {GetQuotedObjectName( key.Name )}";
        }

        /// <summary>
        /// Being virtual, this lets a derived adapter change how tables are named in the key
        /// statements that call it.
        /// </summary>
        protected virtual string WriteTableName( SqlTable table )
        {
            return $"{GetQuotedObjectName( table.Scheme )}.{GetQuotedObjectName( table.Name )}";
        }

        protected override String WriteCreateForeignKey( SqlForeignKey key )
        {
            SqlColumn from = key.ColumnFrom;
            SqlColumn to = key.ColumnTo;
            StringBuilder str = new StringBuilder( "ALTER TABLE " );
            // WITH NOCHECK adds the constraint without checking the rows already in the table.
            str.Append( this.WriteTableName( from.Table ) ).AppendLine( "WITH NOCHECK ADD CONSTRAINT" );
            // A missing name is built from both ends: Order.CustomerId referencing Customer.Id
            // gives [FK_Order_CustomerId_Customer_Id].
            str.AppendLine( String.IsNullOrWhiteSpace( key.Name ) ? $"[FK_{from.Table.Name + "_" + from.Name}_{to.Table.Name + "_" + to.Name}]" : $"[{key.Name}]" );
            str.AppendFormat( "FOREIGN KEY ({0})\r\n", GetQuotedObjectName( from.Name ) );
            str.AppendFormat( "REFERENCES {0} ({1})\r\n",
                              this.WriteTableName( to.Table ),
                              GetQuotedObjectName( to.Name ) );
            // With NO ACTION on both, updating or deleting a referenced row fails while rows still
            // point to it.
            str.AppendLine( "ON UPDATE NO ACTION" );
            str.AppendLine( "ON DELETE NO ACTION" );
            return str.ToString();
        }

        protected override string WriteUniqueConstraint( SqlUniqueConstraint constraint )
        {
            StringBuilder str = new StringBuilder();
            // Key columns are quoted and given their direction; included columns follow in an
            // INCLUDE list without directions.
            str.AppendFormat( "ALTER TABLE [{0}].[{1}] ADD  CONSTRAINT [{2}] UNIQUE NONCLUSTERED (", constraint.Table.Scheme, constraint.Table.Name, constraint.Name );
            str.AppendLine( string.Join( ",", constraint.Columns.Select( c => ( $"\"{c.Column.Name}\" {c.Order}" ) )) );
            
            str.AppendLine( ")" );

            if( constraint.IncludeColumns.Count > 0 )
            {
                str.AppendLine( "INCLUDE ( " );
                str.AppendLine( string.Join( ",", constraint.IncludeColumns.Select( c => ( "\"" + c.Column.Name + "\" " ) )) );
                str.AppendLine( ")" );
            }

            str.AppendLine( "WITH (PAD_INDEX = ON, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON, FILLFACTOR = 60) ON [PRIMARY]" );

            return str.ToString();
        }

        protected override String WriteCreateUserType( SqlUserType userType )
        {
            var str = new StringBuilder();
            str.AppendFormat( "CREATE TYPE [{0}].[{1}] AS TABLE(", userType.Scheme, userType.Name );
            for( var i = 0; i < userType.Columns.Count; i++ )
            {
                SqlColumn column = userType.Columns[i];
                // The first column is preceded by a tab and each later one by a tab and a comma.
                str.AppendLine( ( i > 0 ? "\t," : "\t" ) + GetCreateColumnText( column ) );
            }

            str.AppendLine( ")" );
            return str.ToString();
        }

        protected override String WriteDefaultConstraint( SqlDefaultConstraint constraint )
        {
            // Defifnition is inserted raw, so it must already be a T-SQL expression such as (0).
            return $"ALTER TABLE [{constraint.Table.Scheme}].[{constraint.Table.Name}] ADD  CONSTRAINT [{constraint.Name}]  DEFAULT {constraint.Defifnition} FOR [{constraint.Column.Name}]";
        }

        protected override string WriteMoveTableToScheme( string scheme, string name, string newScheme, string newName )
        {
            var stb = new StringBuilder();
            // The rename runs first, inside the old schema; the TRANSFER then names the table by
            // newName, which exists only after the rename. Each step is skipped when its part is
            // unchanged, and when both are unchanged the result is an empty string.
            if ( newName != name )
            {
                // sp_rename takes the new name without schema or quoting, because its second
                // argument names only the object.
                stb.AppendFormat( "EXECUTE sp_rename N'{1}.{0}', N'{2}' ", GetQuotedObjectName( name ), GetQuotedObjectName( scheme ), newName );
            }

            if ( newScheme != scheme )
            {
                stb.AppendFormat( "ALTER SCHEMA {0} TRANSFER {1}.{2};", GetQuotedObjectName( newScheme ), GetQuotedObjectName( scheme ), GetQuotedObjectName( newName ) );
            }

            return stb.ToString();
        }

        protected override String WriteRemoveUniqueConstraint( SqlUniqueConstraint index )
        {
            return $"ALTER TABLE [{index.Table.Scheme}].[{index.Table.Name}] DROP CONSTRAINT [{index.Name}]";
        }

        protected override String WriteRemoveDefaultConstraint( SqlDefaultConstraint index )
        {
            return $"ALTER TABLE [{index.Table.Scheme}].[{index.Table.Name}] DROP CONSTRAINT [{index.Name}]";
        }

        protected override String WriteRemoveUserType( SqlUserType userType )
        {
            return $"DROP TYPE [{userType.Scheme}].[{userType.Name}]";
        }

        protected override String WriteRemoveProcedure( SqlStoredProcedure procedure )
        {
            return "DROP PROCEDURE " + GetQuotedObjectName( procedure.Scheme ) + "." + GetQuotedObjectName( procedure.Name );
        }

        protected override String WriteRemoveFunction( SqlFunction function )
        {
            return "DROP FUNCTION " + GetQuotedObjectName( function.Scheme ) + "." + GetQuotedObjectName( function.Name );
        }

        /// <inheritdoc />
        protected override String WriteRemoveView( SqlView view )
        {
            return "DROP View " + GetQuotedObjectName( view.Scheme ) + "." + GetQuotedObjectName( view.Name );
        }

        protected override String WriteRemoveColumn( SqlColumn col )
        {
            // Each loop pass picks one default constraint bound to the column, drops it through
            // dynamic SQL and stops when the SELECT finds none; only then is the column dropped,
            // since SQL Server refuses to drop a column that a default constraint still
            // references.
            String sql = $@"DECLARE @sql NVARCHAR(MAX)
WHILE 1=1
BEGIN
    SELECT TOP 1 @sql = N'alter table [{col.Table.Scheme}].[{col.Table.Name}] drop constraint ['+dc.NAME+N']'
    from sys.default_constraints dc
    JOIN sys.columns c
        ON c.default_object_id = dc.object_id
    WHERE 
        dc.parent_object_id = OBJECT_ID('{col.Table.Scheme}.{col.Table.Name}')
    AND c.name = '{col.Name}'
    IF @@ROWCOUNT = 0 BREAK
    EXEC (@sql)
END
ALTER TABLE {GetQuotedObjectName( col.Table.Scheme )}.{GetQuotedObjectName( col.Table.Name )} DROP COLUMN {GetQuotedObjectName( col.Name )}";
            return sql;
        }

        protected override String WriteRenameColumn( SqlColumn col, String oldName )
        {
            // The old name is passed as schema.table.column and the new name bare, with the object
            // type COLUMN.
            return $"EXECUTE sp_rename N'{GetQuotedObjectName( col.Table.Scheme )}.{GetQuotedObjectName( col.Table.Name )}.{GetQuotedObjectName( oldName )}', N'{col.Name}', 'COLUMN'";
        }

        protected override string GetIndexDescription( String indexName )
        {
            // Reads the MS_Description extended property for an index of the given name; quotes in
            // the name are doubled, and a missing or non-string result gives null.
            const string sql = "select value as name from sys.indexes i inner join sys.extended_properties p on (object_id = major_id) where i.name = '{0}' and p.name = 'MS_Description'";

            var desc = String.Format( sql, indexName?.Replace( "'", "''" ) );
            return this.GetScalarValue( desc ) as string;
        }

        #region Получение списка индексов
        public override IEnumerable<string> GetIndexColumnsNames(string tableName, string indexName)
        {
            // Returns the index's column names in key order; OBJECT_ID resolves the table name, so
            // a name the server cannot resolve yields no rows and an empty list.
            const string sql = @"SELECT COL_NAME(ic.object_id,ic.column_id) AS column_name
                                                        FROM sys.indexes AS i
                                                        INNER JOIN sys.index_columns AS ic 
                                                            ON i.object_id = ic.object_id AND i.index_id = ic.index_id
                                                        WHERE i.object_id = OBJECT_ID('{0}') and 
                                                              i.name = '{1}'
                                                        ORDER BY ic.key_ordinal";

            SqlSelectResult result = this.Select( String.Format( sql, tableName?.Replace( "'", "''" ), indexName?.Replace( "'", "''" ) ) );
            var reader = (SqlDataReader)result.Reader;
            var indexesNames = new List<String>();
            try
            {
                if( reader.HasRows )
                {
                    while( reader.Read() )
                    {
                        indexesNames.Add( reader.GetString( 0 ) );
                    }
                }
            }
            finally
            {
                result.Close();
            }

            return indexesNames;
        }
        #endregion

        public override DateTime InternalGetServerDate()
        {
            // Reads the server's UTC time and converts it to this machine's local time;
            // ToLocalTime treats the returned value, whose Kind is not Local, as UTC.
            string sqlScript = "select " + SqlConstants.UtcDateTimeFunctionName;
            return GetScalar<DateTime>( sqlScript ).ToLocalTime();
        }

        private T GetSafeScalar<T>( String commandText )
        {
            // Returns default(T) when the scalar is DBNull, otherwise the value GetScalar
            // produced.
            var v = GetScalar<T>( commandText );
            if ( v is DBNull )
                return default(T);
            return v;
        }

        public override DateTime? GetDbSyncTimeForNode( Int32 nodeCode )
        {
            // default(DateTime) stands for no value: the overall latest sync is returned when
            // there is one, otherwise the node's latest activity, and null when both are missing.
            DateTime lastSync = GetSafeScalar<DateTime>( "SELECT max([LastSync]) FROM [Activity]" );
            if( lastSync == new DateTime() )
            {
                // The node code is formatted as 0000, so 7 becomes 0007, which SQL reads as the
                // number 7.
                DateTime lastActivity = GetSafeScalar<DateTime>( $"SELECT max([LastActivity]) FROM [Activity] where NodeCode = {nodeCode:0000}" );
                if( lastActivity == new DateTime() )
                    return null;
                return lastActivity;
            }
            return lastSync;
        }

        #region Получение EntityTypeName
        public override String GetEntityTypeName( Object id )
        {
            String entityTypeName;
            // The command runs inside a transaction from OpenTransaction: it is bound to the
            // manager's current transaction, executed while OpenConnection keeps the connection
            // open, and then committed. Any failure rolls back and rethrows.
            using ( SqlCommand cmd = GetRetrieveEntityTypeNameCommand( id, ConnectionManager ))
            {
                try
                {
                    var t = this.OpenTransaction();
                    try
                    {
                        cmd.Transaction = (SqlTransaction)ConnectionManager.CurrentTransaction;
                        using ( ConnectionManager.Connection.OpenConnection() )
                        using ( cmd )
                        {
                            entityTypeName = (String)cmd.ExecuteScalar();
                        }

                        t.Commit();
                    }
                    catch( Exception )
                    {
                        t.Rollback();
                        throw;
                    }
                }
                catch( SqlException e )
                {
                    // A SqlException, after the rollback, becomes IdentifierIsNotFoundException;
                    // other exceptions pass through unchanged. When no row matches, ExecuteScalar
                    // gives null and null is returned.
                    throw new IdentifierIsNotFoundException( "Идентификатор не существует.", e );
                }
            }

            return entityTypeName;
        }
        #endregion
        #region Реализация интерфейса ISequenceBehavior

        /// <inheritdoc />
        public override Int32 GetNextNumber( String entityTypeName, IUniqueIdentifier parentEntityGuid )
        {
            Int32 result;
            // Same transaction pattern as GetEntityTypeName; the procedure's scalar must be an
            // int, since the unboxing cast fails on null or on any other type.
            using ( SqlCommand cmd = SqlServerAdapter.GetModelSequenceCommand( entityTypeName, parentEntityGuid, ConnectionManager ) )
            {
                var t = this.OpenTransaction();
                try
                {
                    cmd.Transaction = (SqlTransaction)ConnectionManager.CurrentTransaction;
                    using ( ConnectionManager.Connection.OpenConnection() )
                    using ( cmd )
                    {
                        result = (Int32)cmd.ExecuteScalar();
                    }

                    t.Commit();
                }
                catch( Exception )
                {
                    t.Rollback();
                    throw;
                }
            }

            return result;
        }

        private static SqlCommand GetModelSequenceCommand( String entityTypeName, IUniqueIdentifier parentEntityGuid, IDbConnectionManager connectionManager )
        {
            // The command is built without a transaction; callers set Transaction before running
            // it.
            var command = new SqlCommand( SqlServerAdapter.COMMAND_MODEL_SEQUENCE, connectionManager.Connection as SqlConnection ) {CommandTimeout = connectionManager.SqlCommandTimeout};

            var entityTypeNameParameter = new SqlParameter( "@entityTypeName", entityTypeName );

            // A null parent identifier is handed to GetGuid with DBNull.Value as its fallback, so
            // the parameter can carry a database null.
            var parentEntity = new SqlParameter( "@parentEntity", UniqueIdentifierHelper.GetGuid( parentEntityGuid, DBNull.Value ) );

            command.Parameters.Add( entityTypeNameParameter );
            command.Parameters.Add( parentEntity );
            return command;
        }

        /// <inheritdoc />
        public override Int32 GetCurrentNumber( String entityTypeName, IUniqueIdentifier parentEntityGuid )
        {
            Int32 result;
            using ( SqlCommand cmd = SqlServerAdapter.GetCurrentNumberCommand( entityTypeName, parentEntityGuid, ConnectionManager ) )
            {
                var t = this.OpenTransaction();
                try
                {
                    cmd.Transaction = (SqlTransaction)ConnectionManager.CurrentTransaction;
                    Object v;
                    using ( ConnectionManager.Connection.OpenConnection() )
                    using ( cmd )
                    {
                        v = cmd.ExecuteScalar();
                    }


                    // A missing row gives null from ExecuteScalar, and any result that is not an
                    // int also becomes 0.
                    result = v is Int32 i ? i : 0;

                    t.Commit();
                }
                catch( Exception )
                {
                    t.Rollback();
                    throw;
                }
            }

            return result;
        }

        /// <inheritdoc />
        public override void SetCurrentNumber( String entityTypeName, IUniqueIdentifier parentEntityGuid, Int32 number )
        {
            using ( SqlCommand cmd = SqlServerAdapter.SetCurrentNumberCommand( entityTypeName, parentEntityGuid, number, ConnectionManager ) )
            {
                var t = this.OpenTransaction();
                try
                {
                    cmd.Transaction = (SqlTransaction)ConnectionManager.CurrentTransaction;
                    using ( ConnectionManager.Connection.OpenConnection() )
                    using ( cmd )
                    {
                        // ExecuteScalar only runs the upsert batch; its result is ignored.
                        cmd.ExecuteScalar();
                    }

                    t.Commit();
                }
                catch( Exception )
                {
                    t.Rollback();
                    throw;
                }
            }
        }
        #endregion
        /// <summary>
        /// Separator between a table and its alias, used by GetTableNameWithAlias: T with alias t
        /// becomes T AS t.
        /// </summary>
        protected override String SplitWordBetbeenTableAndAlias => " AS ";
            
        #region Helpers: private

        private String GetCreateColumnText( SqlColumn col )
        {
            // Example: column Age of type INT, not nullable, default 0 gives the quoted name, INT
            // NOT NULL DEFAULT 0; a nullable column leaves the NOT slot empty. DefaultValue is
            // inserted as it stands.
            return $"{GetQuotedObjectName( col.Name )} {col.SqlDataType} {( col.Nullable ? "" : "NOT" )} NULL {( col.DefaultValue != null ? $"DEFAULT {(col.DefaultValue)}" : "" )}";
        }

        private String GetSqlNameForType( SqlColumn col )
        {
            return this.GetScriptNameForSqlType( col.DataType, col.Length, col.Precision, col.Scale, col.DateTimePrecision );
        }

        /// <inheritdoc />
        public override string GetScriptNameForSqlType(SqlDataTypes type, long length = 8001,
           int precision = 12, int scale = 6,
           int datetimePrecision = DEFAULT_DATETIME_PRECISION)
        {
            // Lengths from 1 to 8000 are written as given; any other value, including 0, -1 and
            // the default 8001, becomes MAX, so 50 gives NVARCHAR(50) and -1 gives NVARCHAR(MAX).
            // A type with no case returns null.
            switch (type)
            {
                case SqlDataTypes.Boolean:
                    return "BIT";
                case SqlDataTypes.Bytes:
                    return String.Format("VARBINARY({0})", length < 1 || length > MAX_STRING_LENGTH ? "MAX" : length.ToString(CultureInfo.InvariantCulture));
                case SqlDataTypes.Date:
                    return "DATE";
                case SqlDataTypes.DateTime:
                    return $"DATETIME2({datetimePrecision})";
                case SqlDataTypes.Decimal:
                    return String.Format("DECIMAL({0}, {1})", precision, scale);
                case SqlDataTypes.Int16:
                    return "SMALLINT";
                case SqlDataTypes.Int32:
                    return "INT";
                case SqlDataTypes.Int64:
                    return "BIGINT";
                case SqlDataTypes.Float:
                    return "FLOAT";
                case SqlDataTypes.String:
                    return String.Format("NVARCHAR({0})",
                        length >= 1 && length <= MAX_STRING_LENGTH ? length.ToString( CultureInfo.InvariantCulture ) : "MAX");
                case SqlDataTypes.Uniqueidentifier:
                    return "uniqueidentifier";
                case SqlDataTypes.Table:
                    return " TABLE ";
                case SqlDataTypes.Variant:
                    // Variant is written as XML.
                    return "XML";
                case SqlDataTypes.Time:
                    return "TIME";
            }

            return null;
        }

        public override String GetUidString( IUniqueIdentifier id )
        {
            return id.ToString();
        }

        public override SqlDataTypes GetTypeFromName( String typeName, int lenght = 0, int precision = 0, int scale = 0 )
        {
            // Matching ignores case through ToUpper; TINYINT widens to Int16, MONEY maps to
            // Decimal, and DATETIMEOFFSET maps to DateTime like DATETIME.
            switch( typeName.ToUpper() )
            {
                case "SMALLINT":
                case "TINYINT":
                    return SqlDataTypes.Int16;
                case "INT":
                    return SqlDataTypes.Int32;
                case "BIGINT":
                    return SqlDataTypes.Int64;
                case "DECIMAL":
                case "MONEY":
                    return SqlDataTypes.Decimal;
                case "FLOAT":
                    return SqlDataTypes.Float;
                case "VARCHAR":
                case "NVARCHAR":
                case "TEXT":
                case "NTEXT":
                case "NCHAR":
                case "CHAR":
                    return SqlDataTypes.String;
                case "BINARY":
                case "IMAGE":
                case "HIERARCHYID":
                case "VARBINARY":
                    return SqlDataTypes.Bytes;
                case "DATE":
                    return SqlDataTypes.Date;
                case "DATETIME":
                case "DATETIMEOFFSET":
                case "DATETIME2":
                    return SqlDataTypes.DateTime;
                case "BIT":
                    return SqlDataTypes.Boolean;
                case "UNIQUEIDENTIFIER":
                    return SqlDataTypes.Uniqueidentifier;
                case "TABLE":
                case "TABLE TYPE":
                    return SqlDataTypes.Table;
                case "SQL_VARIANT":
                case "XML":
                    return SqlDataTypes.Variant;
                case "TIME":
                    return SqlDataTypes.Time;
                default:
                    // Names carrying sizes fall through the exact cases: NVARCHAR(50) and
                    // VARCHAR(MAX) map to String, DECIMAL(18, 2) to Decimal and DATETIME2(3) to
                    // DateTime; anything else throws StorageException naming the type.
                    if ( typeName.ToUpper().StartsWith( "NVARCHAR" ) || typeName.ToUpper().StartsWith( "VARCHAR" ) )
                    {
                        return SqlDataTypes.String;
                    }

                    if( typeName.ToUpper().StartsWith( "DECIMAL" ) )
                    {
                        return SqlDataTypes.Decimal;
                    }

                    if ( typeName.ToUpper().StartsWith( "DATETIME2" ) )
                    {
                        return SqlDataTypes.DateTime;
                    }
                    throw new StorageException( "Unmappped SQL Type: " + typeName );
            }
        }
        #endregion
        protected override void LoadLongToShortNamesMap( Dictionary<string, string> longToShortNamesMap )
        {
            // Reads every stored long-to-short name pair into the map, removing trailing spaces
            // from both names before they are added.
            var dt = this.ExecuteQueryToDatatable( "SELECT DalritorName, SqlName FROM dalritor.DalritorNamesMap" );
            foreach( DataRow row in dt.Rows )
            {
                longToShortNamesMap.AddIfNotContains( row["DalritorName"].ToString().TrimEnd(), row["SqlName"].ToString().TrimEnd() );
            }
        }

        public override int GetSqlNameMaxLength() => 127;

        public override int GetTempTableNameMaxLength() => 115;

        public override SqlStatement GetInsertUpdatePrecondition()
        {
            // Makes the server read date literals in day-month-year order for the statements that
            // follow in the same batch.
            return new SqlCustomSql( "set dateformat dmy; \n" );
        }

        public override SqlStatement GetInsertUpdatePostcondition()
        {
            return null;
        }

        /// <inheritdoc />
        protected override Object GetScalarValue( String sql )
        {
            Object rc;
            var connection = this.GetConnection<SqlConnection>();
            Boolean connectionState = connection.State == ConnectionState.Open;
            if( !connectionState )
            {
                connection.Open();
            }

            try
            {
                // Same open-if-closed pattern as Execute; the command runs in the current
                // transaction, if any, and a SqlException becomes StorageException with the SQL
                // text.
                rc = new SqlCommand( sql, connection, (SqlTransaction)this.Transaction?.Transaction ).ExecuteScalar();
            }
            catch( SqlException e )
            {
                throw new StorageException( "Failed to execute deleteQuery: " + sql, e );
            }
            finally
            {
                if( !connectionState )
                {
                    connection.Close();
                }
            }

            return rc;
        }

        protected override Boolean IsShapshotIsolationEnabled()
        {
            // Double-checked locking: the outer test skips the lock once the value is cached, and
            // the test inside the lock stops two first callers from both running the query.
            if ( _isShapshotIsolationEnabled == null )
            {
                lock( _shapshotIsolationFlagLock )
                {
                    if ( _isShapshotIsolationEnabled == null ) {
                        // The database name is quote-escaped; the flag is true only when
                        // snapshot_isolation_state reads 1, and a missing row gives the default 0
                        // and therefore false.
                        _isShapshotIsolationEnabled = this.GetSafeScalar<Byte>( String.Format( "select snapshot_isolation_state from sys.databases where name = '{0}'", ConnectionManager.Connection.Database?.Replace( "'", "''" ) ) ) == 1;
                    }
                }
            }

            return (Boolean)_isShapshotIsolationEnabled;
        }

        protected override string GetTableNameWithAlias( SqlAliasableObject table )
        {
            // A non-blank alias adds the separator and the alias: T with alias t gives T AS t;
            // without an alias only the table text is returned.
            string alias = table.Alias.IsNullOrWhiteSpace() != true ? ( SplitWordBetbeenTableAndAlias + table.Alias ) : "";
            return table.Actual.Write( this ) + alias;
        }

        public override int MaxIndexLength { get; } = 900;

        #region Creation of Commands for working with interfaces

        #region IEntityTypeNameStorage

        private static SqlCommand GetRetrieveEntityTypeNameCommand( Object id, IDbConnectionManager connectionManager )
        {
            var cmd = new SqlCommand( SqlServerAdapter.RETRIEVE_ENTITYTYPE_COMMAND, connectionManager.Connection as SqlConnection ) {CommandTimeout = connectionManager.SqlCommandTimeout};

            // The identifier is bound as its string text, so UID is matched against that text.
            var uid = new SqlParameter( "@UID", id.ToString() );
            cmd.Parameters.Add( uid );

            return cmd;
        }

        #endregion

        #region ISequenseBehavior

        /// <summary> Создает команду - полностью готовую к использованию. </summary>
        private static SqlCommand GetCurrentNumberCommand( string entityTypeName, IUniqueIdentifier parentEntityGuid, IDbConnectionManager connectionManager )
        {
            // Text and parameters must match: with a parent both parameters are added, with a null
            // parent only the type name, since that text has no @parentEntity.
            SqlCommand result = new SqlCommand( parentEntityGuid != null ? COMMAND_GET_CURRENT_NUMBER : COMMAND_GET_CURRENT_NUMBER_PARENT_NULL, connectionManager.Connection as SqlConnection );

            result.Parameters.AddWithValue( MODEL_SEQUENCE_COMMAND_TYPE_PARAM, entityTypeName );
            if ( parentEntityGuid != null )
            {
                result.Parameters.AddWithValue( MODEL_SEQUENCE_COMMAND_PARENT_PARAM, UniqueIdentifierHelper.GetGuid( parentEntityGuid, DBNull.Value ) );
            }

            result.CommandTimeout = connectionManager.SqlCommandTimeout;

            return result;
        }

        /// <summary> Создает команду - полностью готовую к использованию. </summary>
        private static SqlCommand SetCurrentNumberCommand( string entityTypeName, IUniqueIdentifier parentEntityGuid, int number, IDbConnectionManager connectionManager )
        {
            // Same choice as GetCurrentNumberCommand, plus the number parameter that both upsert
            // texts use.
            SqlCommand result = new SqlCommand( parentEntityGuid != null ? COMMAND_SET_CURRENT_NUMBER : COMMAND_SET_CURRENT_NUMBER_PARENT_NULL, connectionManager.Connection as SqlConnection );
                
            result.Parameters.AddWithValue( MODEL_SEQUENCE_COMMAND_TYPE_PARAM, entityTypeName );
            if ( parentEntityGuid != null )
            {
                result.Parameters.AddWithValue( MODEL_SEQUENCE_COMMAND_PARENT_PARAM, UniqueIdentifierHelper.GetGuid( parentEntityGuid, DBNull.Value ) );
            }

            result.Parameters.AddWithValue( MODEL_SEQUENCE_COMMAND_NUMBER_PARAM, number );
            result.CommandTimeout = connectionManager.SqlCommandTimeout;

            return result;
        }

        #endregion

        #endregion

        /// <inheritdoc />
        public override bool IsDebugDB
        {
            get
            {
                if( _isDebug == null )
                {
                    // The query runs once per adapter and the result is cached; the flag is true
                    // when the database has an extended property named Debug, whatever its value.
                    _isDebug = this.GetSafeScalar<string>( GET_DB_EXTENDED_PROPERTY_SQL.FormatStr( "Debug" ) ) != null;
                }

                return _isDebug.Value;
            }
        }

        protected override void AddNewLongToShortNameMapping( string name, string shortName )
        {
            // Both names are embedded as literals with single quotes doubled, so a name with an
            // apostrophe is stored exactly as given.
            this.ExecuteQuery( String.Format( "INSERT INTO dalritor.DalritorNamesMap (DalritorName, SqlName) VALUES ('{0}', '{1}')", name?.Replace( "'", "''" ), shortName?.Replace( "'", "''" ) ) );
        }

        public override void BulkCopy( DataTable table, string destinationTableName )
        {
            // Same open-if-closed pattern as Execute: the connection is closed in finally only if
            // this call opened it.
            SqlConnection sqlConnection = this.GetConnection<SqlConnection>();
            Boolean connectionState = sqlConnection.State == ConnectionState.Open;
            if( !connectionState )
            {
                sqlConnection.Open();
            }

            try
            {
                // The bulk copy uses the connection and the adapter's transaction, if one is open.
                using( var bulkCopy = new SqlBulkCopy( sqlConnection, SqlBulkCopyOptions.Default, (SqlTransaction)this.Transaction?.Transaction ) )
                {
                    bulkCopy.DestinationTableName = destinationTableName;
                    foreach( object column in table.Columns )
                    {
                        // Each DataTable column is mapped by its ToString text on both sides, so
                        // source and destination columns are paired by name, not by position.
                        bulkCopy.ColumnMappings.Add( column.ToString(), column.ToString() );
                    }

                    bulkCopy.WriteToServer( table );
                }
            }
            catch( SqlException e )
            {
                throw new StorageException( "Failed to execute Query. ", e );
            }
            finally
            {
                if( !connectionState )
                {
                    sqlConnection.Close();
                }
            }
        }

        public override bool GetSqlOctetLengthForNetType( Type netType, out int length )
        {
            // length is reset first, so a false result leaves 0; a null type returns false without
            // a lookup. Int32 gives true with its stored length, while a type not in the table,
            // such as Int64, gives false.
            length = 0;
            return netType != null && _dalritorTypesToSqlDefaultOctetLengthEquivalenceList.TryGetValue( netType, out length );
        }
    }
}
