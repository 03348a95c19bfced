using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Logging;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Schema;
using Dalritor.Core.Security.Data;

namespace Dalritor.Core.DataStruct.StructureProvider
{
    /// <summary>
    /// Приведение структуры БД к модели для Microsoft SQL Server: операции, зависящие от СУБД,
    /// выполняются через адаптер SQL Server.
    /// </summary>
    public partial class SqlStructureProvider : BaseStructureProvider
    {
        private const string IDS_LIST_TYPE_NAME = "IdsListType";

        private readonly ISqlAdapter _sqlAdapter;

        public SqlStructureProvider(ISqlAdapter sqlAdapter, IDataStructService dataStructService, IExpressionParsing expressionParsing,
            ICalculationToSql calculationToSql, ITypedLogger<BaseStructureProvider> logger, IModelContextFactory modelContextFactory,
            ISystemSettings systemSettings)
            : base(dataStructService, expressionParsing, calculationToSql, logger, modelContextFactory, systemSettings)
        {
            _sqlAdapter = sqlAdapter;
        }

        protected override ISqlAdapter GetSqlAdapter()
        {
            return _sqlAdapter;
        }

        protected override int GetSqlNameMaxLength()
        {
            return _sqlAdapter.GetSqlNameMaxLength();
        }

        protected override string CreateOrGetMappingIfNameIsLong(string name, string shortNamePrefix = "")
        {
            return _sqlAdapter.CreateOrGetMappingIfNameIsLong(name, shortNamePrefix);
        }

        protected override DataTable ExecuteScript(string sql)
        {
            return _sqlAdapter.ExecuteQueryToDatatable(sql);
        }

        protected override string GetDefaultValueForType(SqlDataTypes sqlDataTypes)
        {
            switch (sqlDataTypes)
            {
                case SqlDataTypes.Uniqueidentifier:
                    return "(newsequentialid())";
                case SqlDataTypes.String:
                    return "('')";
                case SqlDataTypes.Date:
                case SqlDataTypes.DateTime:
                    return "(getdate())";
                case SqlDataTypes.Boolean:
                case SqlDataTypes.Int16:
                case SqlDataTypes.Int32:
                case SqlDataTypes.Int64:
                case SqlDataTypes.Decimal:
                case SqlDataTypes.Float:
                    return "((0))";
                default:
                    return null;
            }
        }

        /// <summary>
        /// The table type of UID lists that the delete procedures and the UID-list selects take.
        /// </summary>
        protected override void DeleteEntityStoredProcedureCreateIdsListSqlType()
        {
            var userType = new SqlUserType { Scheme = REGULAR_SCHEMA, Name = IDS_LIST_TYPE_NAME };
            userType.Columns.Add(new SqlColumn
            {
                Name = "uid",
                DataType = SqlDataTypes.Uniqueidentifier,
                SqlDataType = _sqlAdapter.GetScriptNameForSqlType(SqlDataTypes.Uniqueidentifier),
                Nullable = false
            });
            _sqlAdapter.CreateUserType(userType);
        }

        /// <summary>
        /// Runs the procedure that ProvideModel creates to recalculate the stored calculated
        /// properties of all types.
        /// </summary>
        public override void UpdateAllCalcultaedProperties()
        {
            _sqlAdapter.ExecuteNonQuery($"EXEC [{DALRITOR_SCHEMA}].[UpdateAllCalculatedProperties]");
        }

        protected override void EnableChangeTrackingOnTableCommand(string schema, string arrayNameShort)
        {
            _sqlAdapter.ExecuteQuery(
                $"IF NOT EXISTS (SELECT 1 FROM sys.change_tracking_tables WHERE object_id = OBJECT_ID(@tableName)) ALTER TABLE [{schema}].[{arrayNameShort}] ENABLE CHANGE_TRACKING",
                new[] { new SqlStoredProcedureParameterForObjectValues("tableName", $"[{schema}].[{arrayNameShort}]") });
        }

        protected override void DisableChangeTrackingOnTableCommand(string schema, string arrayNameShort)
        {
            _sqlAdapter.ExecuteQuery(
                $"IF EXISTS (SELECT 1 FROM sys.change_tracking_tables WHERE object_id = OBJECT_ID(@tableName)) ALTER TABLE [{schema}].[{arrayNameShort}] DISABLE CHANGE_TRACKING",
                new[] { new SqlStoredProcedureParameterForObjectValues("tableName", $"[{schema}].[{arrayNameShort}]") });
        }

        /// <summary>
        /// Copies a column of the parent type's table into the column of the child type's table,
        /// row by row on UID; from a shared base table only the rows of the child type are taken.
        /// </summary>
        protected override void MoveDataFromParentProperties(SqlTable fromTypeTable, string fromProperty, SqlTable toTypeTable, SqlColumn toColumn,
            bool isEntityTypeBaseTableType)
        {
            var condition = isEntityTypeBaseTableType ? " AND f.[EntityTypeName] = @entityTypeName" : string.Empty;
            _sqlAdapter.ExecuteQuery(
                $"UPDATE t SET t.[{toColumn.Name}] = f.[{fromProperty}] FROM [{toTypeTable.Scheme}].[{toTypeTable.Name}] t INNER JOIN [{fromTypeTable.Scheme}].[{fromTypeTable.Name}] f ON f.[UID] = t.[UID]{condition}",
                new[] { new SqlStoredProcedureParameterForObjectValues("entityTypeName", toTypeTable.Name) });
        }

        /// <summary>
        /// Copies a column of the child type's table into the column of the parent type's table,
        /// row by row on UID.
        /// </summary>
        protected override void MoveDataFromChildProperties(SqlTable toTypeTable, string toColumnName, string fromColumnName, SqlTable fromTypeTable)
        {
            _sqlAdapter.ExecuteNonQuery(
                $"UPDATE t SET t.[{toColumnName}] = f.[{fromColumnName}] FROM [{toTypeTable.Scheme}].[{toTypeTable.Name}] t INNER JOIN [{fromTypeTable.Scheme}].[{fromTypeTable.Name}] f ON f.[UID] = t.[UID]");
        }

        /// <summary>
        /// Delete_&lt;Type&gt;_byIds removes the rows of the listed entities from the tables of the
        /// type and its base types; Delete_&lt;Type&gt;_byId passes its entity to it, and
        /// Delete_&lt;Type&gt;_byFilter the entities that its select (UID in the second column)
        /// returns.
        /// </summary>
        protected override void ProvideDeleteStoredProceduresForEntityType(EntityType type)
        {
            var idsListType = $"[{REGULAR_SCHEMA}].[{IDS_LIST_TYPE_NAME}]";
            var procedurePrefix = $"[{REGULAR_SCHEMA}].[Delete_{type.Name}";
            var deletes = type.GetBaseTypesAndSelf(false)
                .Where(it => !it.IsModelRootType() && !it.IsModelRootDictionaryType() && it.HasPhysicalTable())
                .Select(it => $"DELETE FROM [{REGULAR_SCHEMA}].[{it.Name}] WHERE [UID] IN (SELECT [uid] FROM @idsList);");

            _sqlAdapter.ExecuteNonQuery(
                $"CREATE PROCEDURE {procedurePrefix}_byIds] (@idsList {idsListType} READONLY, @userSid NVARCHAR(100), @invokedByClient BIT) AS" + Environment.NewLine +
                "BEGIN" + Environment.NewLine +
                string.Join(Environment.NewLine, deletes) + Environment.NewLine +
                "END");

            _sqlAdapter.ExecuteNonQuery(
                $"CREATE PROCEDURE {procedurePrefix}_byId] (@UID UNIQUEIDENTIFIER, @userSid NVARCHAR(100), @invokedByClient BIT) AS" + Environment.NewLine +
                "BEGIN" + Environment.NewLine +
                $"DECLARE @idsList {idsListType};" + Environment.NewLine +
                "INSERT INTO @idsList ([uid]) VALUES (@UID);" + Environment.NewLine +
                $"EXEC {procedurePrefix}_byIds] @idsList, @userSid, @invokedByClient;" + Environment.NewLine +
                "END");

            _sqlAdapter.ExecuteNonQuery(
                $"CREATE PROCEDURE {procedurePrefix}_byFilter] (@filter NVARCHAR(MAX), @userSid NVARCHAR(100), @invokedByClient BIT) AS" + Environment.NewLine +
                "BEGIN" + Environment.NewLine +
                "DECLARE @found TABLE ([EntityTypeName] NVARCHAR(100), [uid] UNIQUEIDENTIFIER);" + Environment.NewLine +
                "INSERT INTO @found EXEC (@filter);" + Environment.NewLine +
                $"DECLARE @idsList {idsListType};" + Environment.NewLine +
                "INSERT INTO @idsList ([uid]) SELECT [uid] FROM @found;" + Environment.NewLine +
                $"EXEC {procedurePrefix}_byIds] @idsList, @userSid, @invokedByClient;" + Environment.NewLine +
                "END");
        }

        /// <summary>
        /// dbo.HasRightShort, which QueryBuilder calls in the selects of types whose records have
        /// rights of their own: the rows of the record in SecurityRightEntities for the user, the
        /// all-users role and the user's roles are combined as SqlSecurityDataManager combines them
        /// (a denial wins); the type's rights come in as the flag pair, (1, 0) when reading is
        /// allowed by default and (0, 1) when it is denied by default.
        /// </summary>
        protected override void ProvideSecurityStoredProcedures()
        {
            RecreateFunction("HasRightShort", $@"CREATE FUNCTION [dbo].[HasRightShort] (@userSid UNIQUEIDENTIFIER, @uid UNIQUEIDENTIFIER, @allowedByDefault BIT, @deniedByDefault BIT, @right INT)
RETURNS BIT
AS
BEGIN
	DECLARE @allowed INT, @denied INT;
	SELECT @allowed = ISNULL(MAX(r.[Allowed] & 1) | MAX(r.[Allowed] & 2) | MAX(r.[Allowed] & 4), 0),
		@denied = ISNULL(MAX(r.[Denied] & 1) | MAX(r.[Denied] & 2) | MAX(r.[Denied] & 4), 0)
	FROM [dbo].[SecurityRightEntities] r
	WHERE r.[SOID] = LOWER(CONVERT(NVARCHAR(36), @uid))
		AND r.[SID] IN (SELECT LOWER(CONVERT(NVARCHAR(36), @userSid)) UNION ALL SELECT '{SecurityConstants.AllUserRoleSid}'
			UNION ALL SELECT LOWER(CONVERT(NVARCHAR(36), ur.[SecurityRole_Id2])) FROM [dalritor].[Array_Roli_SysUser_SecurityRole] ur WHERE ur.[SysUser_Id1] = @userSid);
	IF @allowedByDefault = 1 AND @deniedByDefault = 0
		SET @allowed = @allowed | @right;
	IF @right <> 0 AND (@allowed & ~@denied & @right) = @right
		RETURN 1;
	RETURN 0;
END");
        }

        /// <summary>
        /// dbo.fn_addDuration adds the parts of a duration to a date from years down to seconds, as
        /// the expression evaluator does; dbo.fn_trimOktmo cuts the groups of zeros (the whole
        /// level) off the end of an OKTMO code, leaving the prefix of the codes under it.
        /// </summary>
        protected override void ProvideUDF()
        {
            RecreateFunction("fn_addDuration", @"CREATE FUNCTION [dbo].[fn_addDuration] (@date DATETIME2(7), @years INT, @months INT, @days INT, @hours INT, @minutes INT, @seconds INT)
RETURNS DATETIME2(7)
AS
BEGIN
	RETURN DATEADD(second, ISNULL(@seconds, 0), DATEADD(minute, ISNULL(@minutes, 0), DATEADD(hour, ISNULL(@hours, 0),
		DATEADD(day, ISNULL(@days, 0), DATEADD(month, ISNULL(@months, 0), DATEADD(year, ISNULL(@years, 0), @date))))));
END");
            RecreateFunction("fn_trimOktmo", @"CREATE FUNCTION [dbo].[fn_trimOktmo] (@oktmo NVARCHAR(MAX))
RETURNS NVARCHAR(MAX)
AS
BEGIN
	WHILE LEN(@oktmo) IN (5, 8, 11) AND RIGHT(@oktmo, 3) = '000'
		SET @oktmo = LEFT(@oktmo, LEN(@oktmo) - 3);
	RETURN @oktmo;
END");
        }

        private void RecreateFunction(string name, string createSql)
        {
            if (_sqlAdapter.Functions.ContainsKey("dbo." + name))
            {
                _sqlAdapter.RemoveFunction(_sqlAdapter.Functions["dbo." + name]);
            }
            _sqlAdapter.ExecuteNonQuery(createSql);
        }

        protected override void ProvideLargeObjectStructure()
        {
            throw new NotSupportedException("Структура хранения больших объектов в этой сборке не создается.");
        }

        /// <summary>
        /// Nothing is created: the code writes history rows straight into the history schema when
        /// an entity is saved (QueryBuilder) and says nowhere what such a job would transfer or when.
        /// </summary>
        protected override void CreateDalritorHistoricalDataTransferJob()
        {
        }
    }
}
