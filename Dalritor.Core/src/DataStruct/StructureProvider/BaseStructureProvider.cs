/*
 * Brings a database's structure in line with an entity model, with ProvideModel as the entry point
 * that runs a fixed sequence of steps through the ISqlAdapter returned by GetSqlAdapter. It drops
 * functions and views and, on a full provide, delete procedures and user types. It then rebuilds
 * tables, persistent-column views, user-defined table types and delete procedures, and recycles
 * obsolete tables. Calculated-property functions and views, service procedures and the workday
 * functions are recreated after that. Steps read the adapter's keyed collections (Tables,
 * Procedures, UserTypes, Functions) and change them only through its Create/Remove/Move calls,
 * while database-specific work is left to abstract members supplied by subclasses. At the end the
 * model context is told provisioning finished and the model's NeedPS flag is cleared and saved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.LongOperation;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Helpers;
using Dalritor.Core.QueryBuilder.Schema;
using Dalritor.Core.Logging;
using SqlColumn = Dalritor.Core.QueryBuilder.Schema.SqlColumn;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.Core.DataStruct.StructureProvider
{
	public abstract partial class BaseStructureProvider : IStructureProvider
	{
		private readonly IExpressionParsing _expressionParsing;
		private readonly ICalculationToSql _calculationToSql;
		private readonly IModelContextFactory _modelContextFactory;
		private readonly ISystemSettings _systemSettings;

		protected readonly NLog.ILogger Logger;
		/// <summary>
		/// Composite format string taking three arguments to build an index name beginning with
		/// NCIX_.
		/// </summary>
		private const string INDEX_PROPERTY_NAME = "NCIX_{0}_{1}_{2}";

		#region Схемы БД

		/// <summary>
		/// REGULAR_SCHEMA holds the model tables, delete procedures and user types this class
		/// manages; RECYCLER_SCHEMA receives tables swept out by ProvideModel.
		/// </summary>
		public const string REGULAR_SCHEMA = "model";
		public const string VIEW_PREFIX = "v";
		public const string HISTORICAL_SCHEMA = "history";
		public const string RECYCLER_SCHEMA = "recycled";

		private const string ALL_OBJECT_TO_ENTITY_TYPE_VIEW_NAME = "vObject";

		private const string FULL_TEXT_VIEW_NAME = "vFullText";

		#endregion

		#region Служебные типы данных

		/// <summary>
		/// Root type names skipped when ProvideUserTypeForType looks for the type that declares a
		/// property.
		/// </summary>
		public const string OBJECT_TYPE = @"Object";
		public const string DICTIONARY_TYPE = @"RootDictionary";
		public const string ADDITIONAL_TYPE = @"RootAdditional";
		/// <summary>
		/// DALRITOR_SCHEMA holds UpdateAllCalculatedProperties; only tables whose names start with
		/// DALRITOR_PREFIX are candidates for recycling in ProvideModel.
		/// </summary>
		protected const string DALRITOR_SCHEMA = @"dalritor";
		protected const string DALRITOR_PREFIX = @"Dalritor_";

		#endregion

		#region Суффиксы

		/// <summary>
		/// Tables whose names end with either suffix survive the unused-table sweep in
		/// ProvideModel.
		/// </summary>
		public const string PERSISTENT_POSTFIX = "_Persistent";
		public const string FULL_CALC_POSTFIX = "_FullCalc";

		#endregion

		/// <summary>
		/// Database-specific operations that subclasses implement; the shared steps below call them
		/// at fixed points of ProvideModel.
		/// </summary>
		protected abstract ISqlAdapter GetSqlAdapter();
		protected abstract void ProvideLargeObjectStructure();
		protected abstract void DeleteEntityStoredProcedureCreateIdsListSqlType();
		public abstract void UpdateAllCalcultaedProperties();
		protected abstract void CreateDalritorHistoricalDataTransferJob();
		protected abstract void ProvideUDF();
		protected abstract void ProvideSecurityStoredProcedures();
		protected abstract string CreateOrGetMappingIfNameIsLong(string name, string shortNamePrefix = "");
		protected abstract int GetSqlNameMaxLength();
		protected abstract DataTable ExecuteScript(string sql);

		protected abstract void MoveDataFromParentProperties(SqlTable fromTypeTable, string fromProperty,
			SqlTable toTypeTable, SqlColumn toColumn, bool isEntityTypeBaseTableType);

		protected abstract void MoveDataFromChildProperties(SqlTable toTypeTable, string toColumnName,
			string fromColumnName, SqlTable fromTypeTable);

		protected abstract void ProvideDeleteStoredProceduresForEntityType(EntityType type);

		protected abstract void EnableChangeTrackingOnTableCommand(string schema, string arrayNameShort);

		protected abstract void DisableChangeTrackingOnTableCommand(string schema, string arrayNameShort);

		/// <summary>
		/// Data-structure service; ProvideModel reads the model from it to clear NeedPS at the end.
		/// </summary>
		protected IDataStructService StructService { get; }

		protected BaseStructureProvider(IDataStructService dataStructService, IExpressionParsing expressionParsing,
			ICalculationToSql calculationToSql, ITypedLogger<BaseStructureProvider> logger,
			IModelContextFactory modelContextFactory, ISystemSettings systemSettings)
		{
			_expressionParsing = expressionParsing;
			_calculationToSql = calculationToSql;
			_modelContextFactory = modelContextFactory;
			_systemSettings = systemSettings;
			Logger = logger.Instance;
			StructService = dataStructService;
		}

		/// <summary>
		/// allowDrop is passed to the table-providing calls, fullProvide decides whether tables,
		/// user types and delete procedures are rebuilt; the status object receives a step caption
		/// before each phase.
		/// </summary>
		public virtual void ProvideModel(IModel model, ILongOperationStatusUpdate status, bool allowDrop = true,
			bool fullProvide = true)
		{
			status.Indeterminate = true;
			status.Step = "Анализ текущей структуры БД";
			GetSqlAdapter().Refresh(); // Делаем всегда

			status.Step = "Удаляем все функции и представления";
			// Functions and views are always dropped, so with fullProvide false the later steps still rebuild
			// vObject, security procedures, functions and views, while tables, user types and
			// delete procedures are left as they are.
			DropAllFunctions();
			DropAllViews();
			if (fullProvide)
			{
				// Both are recreated later in this method on the same fullProvide branch: user
				// types first, then delete procedures.
				DropAllDeleteProcedures();
				DropAllUserTypes();
			}

			if (fullProvide)
			{
				status.Step = "Обновляем таблицы для данных";
				// Value entity types are excluded in every per-type loop of this method; each
				// type's own table is provided before its child types' tables.
				foreach (var entityType in model.GetEntityTypes().Where(et => !et.IsValueEntityType()))
				{
					ProvideEntityType(entityType, allowDrop);
					ProvideChildEntityTypes(entityType, allowDrop);
				}

				// Persistent-column views are built in a separate pass so that every table from
				// the previous loop exists first.
				status.Step = "Создаем представления без вычисляемых свойств";
				foreach (var entityType in model.GetEntityTypes().Where(et => !et.IsValueEntityType()))
				{
					ProvideViewForPersistentColumnsEntityType(entityType);
					ProvideViewForPersistentColumnsChildEntityType(entityType);
				}

				status.Step = "Создаем необходимые пользовательские типы";
				foreach (var type in model.GetEntityTypes().Where(et => !et.IsValueEntityType()))
				{
					ProvideUserTypeForType(type);
				}
				// Called once after all per-type user types and before the delete procedure loop
				// below.
				DeleteEntityStoredProcedureCreateIdsListSqlType();

				status.Step = "Создаем хранимые процедуры удаления сущностей";
				foreach (var type in model.GetEntityTypes().Where(et => !et.IsValueEntityType()))
				{
					ProvideDeleteStoredProceduresForEntityType(type);
					ProvideDeleteStoredProceduresForChildEntityTypes(type);
				}

				status.Step = "Удаляем не используемые таблицы";
				// Only Dalritor_ tables in the model and history schemas are considered, and names
				// ending in the persistent or full-calc suffixes are kept. The list is copied with
				// ToList because moving a table changes the adapter's collection during the loop.
				foreach (var table in GetSqlAdapter().Tables.Values
					.Where(t =>
						(t.Scheme == REGULAR_SCHEMA || t.Scheme == HISTORICAL_SCHEMA) &&
						t.Name.StartsWith(DALRITOR_PREFIX) &&
						!t.Name.EndsWith(PERSISTENT_POSTFIX) &&
						!t.Name.EndsWith(FULL_CALC_POSTFIX)).ToList())
					GetSqlAdapter().MoveTableToScheme(table, RECYCLER_SCHEMA, table.Name + DateTime.Today);
			}
			
			status.Step = "Создаем представление vObject";
			CreateAllObjectToEntityTypeView(true);

			status.Step = "Создаем хранимые процедуры для проверки прав";
			ProvideSecurityStoredProcedures();

			ProvideUDF();

			status.Step = "Создаем функции для вычисляемых свойств";
			// Calculated-property functions are created before the views in the next loop, which
			// contain the calculated properties.
			foreach (var entityType in model.GetEntityTypes().Where(et => !et.IsValueEntityType()))
			{
				ProvideOnlyCalculatedProperties(entityType);
			}

			status.Step = "Создаем представления, содержащие вычисляемые свойства";
			foreach (var entityType in model.GetEntityTypes().Where(et => !et.IsValueEntityType()))
			{
				ProvideViewForEntityType(entityType);
				// The full-calculated view is built here with useFunctions false.
				ProvideViewForEntityTypeFullCalculated(entityType, useFunctions: false);
				ProvideViewsForChildEntityTypes(entityType);
			}

			status.Step = "Создаем служебные процедуры";
			// The procedure is recreated after all calculated views exist, and
			// UpdateAllCalcultaedProperties runs only after it.
			CreateUpdateAllCalculatedPropertiesProcedure(model);
			CreateWorkdaysFunctions();
			status.Step = "Вычисляем рассчетные свойства";

			UpdateAllCalcultaedProperties();

			status.Step = "Прочие служебные операции";
			// The full-text view receives the same fullProvide flag as the earlier steps.
			CreateFullTextView(fullProvide);

			CreateDalritorHistoricalDataTransferJob();

			// FinishPS, clearing NeedPS and SaveChanges all happen inside one context, which is
			// disposed afterwards.
			using (var ctx = _modelContextFactory.CreateContext())
			{
				ctx.FinishPS();
				StructService.GetModel().NeedPS = false;
				ctx.SaveChanges();
			}
		}

		/// <summary>
		/// Matches the delete_ prefix case-insensitively through ToLower and only in the model
		/// schema; ToList copies the matches because RemoveProcedure changes the collection being
		/// filtered.
		/// </summary>
		private void DropAllDeleteProcedures()
		{
			foreach (var storedProcedure in GetSqlAdapter().Procedures.Values
				.Where(v => v.Scheme == REGULAR_SCHEMA && v.Name.ToLower().StartsWith("delete_")).ToList())
			{
				GetSqlAdapter().RemoveProcedure(storedProcedure);
			}
		}

		/// <summary>
		/// Removes every user type in the model schema; the list is copied before removal for the
		/// same reason as in DropAllDeleteProcedures.
		/// </summary>
		private void DropAllUserTypes()
		{
			foreach (var userType in GetSqlAdapter().UserTypes.Values
				.Where(v => v.Scheme == REGULAR_SCHEMA).ToList())
			{
				GetSqlAdapter().RemoveUserType(userType);
			}
		}

		/// <summary>
		/// Builds one table type per entity type, named by appending _UT (type Task gives Task_UT),
		/// with one nullable column per stored property, including properties reached through
		/// embedded properties.
		/// </summary>
		private void ProvideUserTypeForType(EntityType type)
		{
			SqlUserType userType = new SqlUserType
			{
				Scheme = REGULAR_SCHEMA,
				Name = type.Name + "_UT"
			};

			foreach (var propName in type.GetProperties().SelectMany(GetAllPropertiesNamesIncludingEmbedded)
				.ToList())
			{
				var property = type.GetProperty(propName);
				// The declaring type is the last entry of GetBaseTypesAndSelf that has the
				// property and is not one of the three root types; when none qualifies the type's
				// own name is used.
				EntityType declaringType =
					type.GetBaseTypesAndSelf().LastOrDefault(bt =>
							bt.GetProperty(propName) != null && bt.Name != OBJECT_TYPE
							&& bt.Name != DICTIONARY_TYPE && bt.Name != ADDITIONAL_TYPE);
				string rightTypeName = declaringType != null ? declaringType.Name : type.Name;

				// Array, embedded and possibly calculated properties get no column. The third
				// argument is the prefix before the property's own name: for propName AddressCity
				// and property name City it is Address; for a plain property it is empty.
				if (property.IsArrayTypeProperty() || property.IsEmbeddedProperty() ||
					!IsPropertyProbablyNotCalculatedInAnyClass(property, rightTypeName,
						propName.Remove(propName.Length - property.Name.Length)))
				{
					continue;
				}

				// Type text comes from GetSqlFieldType, while precision, scale and length come
				// from the property's meta properties; SqlDataType is stored upper-cased.
				string sqlFieldType = GetSqlFieldType(property);
				int precision = PrecisionMetaProperty.GetPrecision(property);
				int scale = PrecisionMetaProperty.GetScale(property);
				int maxLength = MaxLengthMetaProperty.GetMaxLength(property);

				userType.Columns.Add(new SqlColumn
				{
					Name = propName,
					Nullable = true,
					DataType = GetSqlAdapter().GetTypeFromName(sqlFieldType),
					SqlDataType = sqlFieldType.ToUpper(),
					Length = maxLength,
					Precision = precision,
					Scale = scale,
				});
			}

			GetSqlAdapter().CreateUserType(userType);
		}

		/// <summary>
		/// Collects update queries for calculated properties from base-table entity types that are
		/// neither value nor additional types, then replaces the stored procedure with one that
		/// runs each query as dynamic SQL inside its own try/catch. A failing update is logged
		/// through WriteLogRecord and the next one still runs.
		/// </summary>
		public virtual void CreateUpdateAllCalculatedPropertiesProcedure(IModel model)
		{
			var queries = new List<Tuple<string, string, List<EntityType>, SqlUpdateQuery>>();
			foreach (var entityType in model
				.GetEntityTypes()
				.Where(et => !et.IsValueEntityType() && !et.IsAdditionalEntityType() && et.IsEntityTypeBaseTableType()))
			{
				queries.AddRange(ProvideOnlyCalculatedPropertiesForChildTypesForUpdate(entityType).ToList());
			}

			// Adapter procedure keys have the form schema.name, so the existing procedure is
			// looked up as dalritor.UpdateAllCalculatedProperties.
			if (GetSqlAdapter().Procedures.ContainsKey(DALRITOR_SCHEMA + ".UpdateAllCalculatedProperties"))
			{
				// Удаление старой процедуры
				GetSqlAdapter().RemoveProcedure(GetSqlAdapter().Procedures[DALRITOR_SCHEMA + ".UpdateAllCalculatedProperties"]);
			}

			// Создание новой процедуры
			var storedProcedure = new SqlStoredProcedure
			{
				Scheme = DALRITOR_SCHEMA,
				Name = @"UpdateAllCalculatedProperties",
			};
			StringBuilder sb = new StringBuilder();

			// The body opens by logging the start and declaring the variables reused by every
			// query block.
			sb.AppendLine(@"    	exec [dbo].[WriteLogRecord] @userSid, 'Запущено выполнение хранимой процедуры [dalritor].[UpdateAllCalculatedProperties]'
    declare @errorText nvarchar(max)
	declare @scriptText nvarchar(MAX)");
			// Item1 and Item2 name the table and view, and Item3 lists the entity types; all three
			// appear only in the error text.
			foreach (var query in queries)
			{
				// Single quotes in the query are doubled because the query is embedded in a string
				// literal assigned to @scriptText; a literal 'a' becomes ''a''. The error message
				// is cast to nvarchar(250), so longer text is cut.
				sb.AppendLine()
					.AppendLine(@"begin try
    set @scriptText='")
					.AppendLine(query.Item4.Write(GetSqlAdapter()).Replace("'", "''"))
					.AppendLine(@"'

	exec (@scriptText)
end try
begin catch
	-- Формирование и запись в лог данных об ошибке.
	set @errorText = cast('Произошла ошибка в процессе выполнения хранимой процедуры [dalritor].[UpdateAllCalculatedProperties]  для таблицы " + query.Item1 + " из представления " + query.Item2 + " для типов " + string.Join(",",
			query.Item3.Select(et => et.GetCaption() + " " + et.Name + " " + et.Id)).Replace("'", "''") + @": ' + ERROR_MESSAGE() as nvarchar(250))
	exec [dbo].[WriteLogRecord] @userSid, @errorText
end catch");
			}

			sb.AppendLine(@"   exec [dbo].[WriteLogRecord] @userSid, 'Завершено выполнение хранимой процедуры [dalritor].[UpdateAllCalculatedProperties]'");

			storedProcedure.Body = new SqlCustomSql(sb.ToString());
			// The single userSid parameter is passed on to every WriteLogRecord call in the body.
			storedProcedure.Parameters = new ExtendableList<SqlFunctionParameter>
			{
				new SqlFunctionParameter {Name =@"userSid", ParameterType = SqlDataTypes.Uniqueidentifier, SurroundWithBrackets = false},
			};
			GetSqlAdapter().CreateStoredProcedure(storedProcedure);
		}

		/// <summary>
		/// Соответствие типов хранения в БД
		/// </summary>
		private readonly Dictionary<string, string> _sqlFiledTypeDictionary = new Dictionary
			<string, string>
		{
			{"string", "NVARCHAR({0})"},
			{"decimal", "DECIMAL({1}, {2})"},
			{"datatype", "nvarchar(150)"},
			{"int16", "int"},
			{"int32", "int"},
			{"int64", "bigint"},
			{"color", "int"},
			{"double", "float"},
			{"single", "float"},
			{"duration", "float"},
			{"timespan", "float"},
			{"datetime", "datetime2(7)"},
			{"boolean", "bit"},
			{"ientity", "uniqueidentifier"},
			{"byte[]", "uniqueidentifier"},
			{"picture", "uniqueidentifier"},
			{"char[]", "uniqueidentifier"},
			{"text", "uniqueidentifier"},
			{"arraytype", "TABLE"},
			{"file", "int"},
			{"icon", "int"}
		};

		public virtual void CreateWorkdaysFunctions()
		{
			if (!GetSqlAdapter().Functions.ContainsKey("dbo.GetWorkdaysCount"))
			{
				GetSqlAdapter().ExecuteNonQuery(@"-- Создание функции ЧислоРабочихДней
CREATE FUNCTION [dbo].[GetWorkdaysCount]
	(@from datetime2(7),
	 @to datetime2(7))
RETURNS int
AS
BEGIN
	declare @saturday int = 7 - @@DATEFIRST;
	if @saturday = 0
		set @saturday = 7;
	declare @sunday int = 8 - @@DATEFIRST;

	declare @sign int = 1;
	if @from > @to
	begin
		set @sign = -1;
		declare @tmp datetime2(7) = @from;
		set @from = @to;
		set @to = @tmp;
	end
	
	declare @fromDate date = CAST(@from AS date);
	declare @toDate date = CAST(@to AS date);

	declare @fromDayOfWeek int = DATEPART(weekday, @from);
	declare @toDayOfWeek int = DATEPART(weekday, @to);

	declare @fromDayPart real = 0;
	declare @fullDaysPart real = 0;
	declare @toDayPart real = 0;

	/* Если даты совпадают, то число целых рабочих дней = 0 */
	if @fromDate <> @toDate
	begin
		/* Если интервал начинается в середине рабочего дня, то сохраняем остаток дня */
		if @from <> @fromDate
		begin
			if @fromDayOfWeek not in (@saturday, @sunday)
				set @fromDayPart = DATEDIFF(second, @from, DATEADD(day, 1, @fromDate)) / 86400.0;
			set @from = DATEADD(day, 1, @fromDate);
		end

		/* Если интервал заканчивается в середине рабочего дня, то сохраняем остаток дня */
		if @to <> @toDate
		begin
			if @toDayOfWeek not in (@saturday, @sunday)
				set @toDayPart = DATEDIFF(second, @toDate, @to) / 86400.0;
			set @to = @toDate;
		end

		/* Отсчитываем полные дни в промежутке */
		while @from < @to
		begin
			if DATEPART(weekday, @from) not in (@saturday, @sunday)
				set @fullDaysPart = @fullDaysPart + 1;
			set @from = DATEADD(day, 1, @from);
		end
	end

	RETURN @sign * (CAST((@fromDayPart + @fullDaysPart + @toDayPart) AS int));
END
");
			}

			// AddWorkdays steps one day at a time, consuming a whole day only on weekdays, then
			// adds the fractional rest in seconds and moves past weekend days. Friday 10:00 plus
			// 1.5: Friday counts, leaving 0.5 at Saturday 10:00; adding half a day gives Saturday
			// 22:00, which moves to Sunday and then Monday 22:00.
			if (!GetSqlAdapter().Functions.ContainsKey("dbo.AddWorkdays"))
			{
				GetSqlAdapter().ExecuteNonQuery(@"-- Создание функции ДобавитьРабочихДней
CREATE FUNCTION AddWorkdays
(
	@from datetime2(7),
	@days float
)
RETURNS datetime2(7)
AS
BEGIN
	declare @saturday int = 7 - @@DATEFIRST;
	if @saturday = 0
		set @saturday = 7;
	declare @sunday int = 8 - @@DATEFIRST;

	declare @step int = SIGN(@days);
	if @step = 0
		RETURN @from;

	set @days = ABS(@days);

	/* Прибавляем целые промежутки */
	while @days >= 1
	begin
		if DATEPART(weekday, @from) not in (@saturday, @sunday)
			set @days = @days - 1;
		set @from = DATEADD(day, @step, @from);
	end

	/* Добавляем дробный остаток (меньше 1), если получается выходной, то пропускаем его */
	set @from = DATEADD(second, @days * @step * 86400.0, @from);
	while DATEPART(weekday, @from) in (@saturday, @sunday)
		set @from = DATEADD(day, @step, @from);

	RETURN @from;
END

");
			}
		}

		#region Методы для работы с SQL-типами

		/// <summary>
		/// Subclasses supply the default value text for each SqlDataTypes value.
		/// </summary>
		protected abstract string GetDefaultValueForType(SqlDataTypes sqlDataTypes);

		#endregion
	}
}
