/*
 * Holds the state shared while expressions are translated into SQL: model types, the adapter and
 * services, the query being built with its alias, and lists filled during translation. Clone makes
 * a child context for a nested query. Services, flags, recursion depth and report parameters carry
 * over, and ProvidingProperties is shared by reference. Data, RecursiveFunctions,
 * AllGeneratedParameters and Aliases start fresh, and SelectQuery, MainAlias and ColumnPrefix are
 * not copied, so callers merge child results back themselves.
 */
using System.Collections.Generic;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.StructureProvider;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.Security;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter
{
    /// <summary>
    /// Контекст преобразования выражения в SQL выражение.
    /// </summary>
    public class CalculationFormatterContext
    {
        public EntityType MainType { get; set; }

        public EntityType FunctionType { get; set; }

        public ISqlAdapter Adapter { get; set; }

        public IStructureProvider StructureProvider { get; }

        public ISecurityService SecurityService { get; }

        public ISystemSettings SystemSettings { get;}

        public SqlStatement UidParameter { get; set; }

        /// <summary>
        /// Extra inputs keyed by name for formatters, such as "AdditionalFilter", "ItemFunction"
        /// and "PropertyList".
        /// </summary>
        public Dictionary<string, object> Data { get; set; }
        
        public bool UseViews { get; set; }

        /// <summary>
        /// Указывает, что генерируется запрос, в котором сущности требуется 
        /// неарихмическая сортировка.
        /// </summary>
        public bool IgnoreSortingSettings { get; set; }

        public List<SqlFunctionRecursiveCall> RecursiveFunctions { get; set; }

        public List<IRuntimePropertyInfo> ProvidingProperties { get; set; }

        /// <summary>
        /// Parameters created during translation; a list formatter later binds each one to a column
        /// of its table alias.
        /// </summary>
        public List<SqlStoredProcedureParameter> AllGeneratedParameters { get; set; }

        public SqlSelectQuery SelectQuery { get; set; }

        public string MainAlias { get; set; }

        public BaseQueryStructureElement Aliases { get; set; }

        public string ColumnPrefix { get; set; }

        public int CurrentRecursionDepth { get; set; }

        public CalculationFormatterContext ParentContext { get; set; }
        
        public Dictionary<string, string> ReportParametersData { get; set; }

        public CalculationFormatterContext(ISqlAdapter adapter, ISecurityService securityService, ISystemSettings systemSettings, IStructureProvider baseStructureProvider = null)
        {
            Data = new Dictionary<string, object>();
            RecursiveFunctions = new List<SqlFunctionRecursiveCall>();
            ProvidingProperties = new List<IRuntimePropertyInfo>();
            AllGeneratedParameters = new List<SqlStoredProcedureParameter>();
            // UseSavedValues starts true; the other flags start false.
            UseSavedValues = true;
            StructureProvider = baseStructureProvider;
            Adapter = adapter;            
            SecurityService = securityService;
            SystemSettings = systemSettings;
        }

        public CalculationFormatterContext Clone(
            CalculationFormatterContext parentContext,
            EntityType mainType = null,
            EntityType functionType = null,
            SqlStatement uidParameter = null,
            Dictionary<string, object> data = null)
        {
            // The parent is taken from the argument, not from this. Aliases is built from the
            // functionType argument with no fallback, so it has a null type when that argument is
            // omitted. CurrentRecursionDepth is copied unchanged.
            return new CalculationFormatterContext(Adapter, SecurityService,SystemSettings, StructureProvider)
            {
                MainType = mainType ?? MainType,
                UidParameter = uidParameter ?? UidParameter,
                FunctionType = functionType ?? FunctionType,
                ProvidingProperties = ProvidingProperties,
                UseViews = UseViews,
                Data = data ?? new Dictionary<string, object>(),
                UseFunctions = UseFunctions,
                CurrentRecursionDepth = CurrentRecursionDepth,
                CreateMethods = CreateMethods,
                ParentContext = parentContext,
                UseSavedValues = UseSavedValues,
                Aliases = new RootQueryStructureElement(functionType),
                ReportParametersData = ReportParametersData,
            };
        }

        public bool UseFunctions { get; set; }

        public bool CreateMethods { get; set; }

        public bool UseSavedValues { get; set; }

        /// <summary>
        /// Goes through MainType, so it throws when MainType has not been set.
        /// </summary>
        public IModel Model => this.MainType.Model;
    }
}
