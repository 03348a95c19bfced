/*
 * Turns calculation expressions into T-SQL statement trees by sending each expression node to a
 * formatter registered for its exact runtime type. The constructor registers formatters found by
 * reflection in the executing assembly. Each formatter receives this converter, so it can convert
 * sub-expressions through the second ExpressionToSql overload. The first overload builds a shared
 * CalculationFormatterContext, converts the whole tree and wraps the result in a SqlFunction whose
 * parameters are collected from that context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Dalritor.Common.Resource;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Reflection;
using Dalritor.Core.DataStruct.StructureProvider;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.QueryBuilder.Schema;
using Dalritor.Core.Security;

namespace Dalritor.Core.DataStruct.EntityFilter.Utilities
{
	/// <summary>
	/// Преобразует выражения вычисления в T-SQL.
	/// </summary>
	public class CalculationToSql : ICalculationToSql
	{
		private readonly ISecurityService _securityService;
		private readonly ISystemSettings _systemSettings;
		private readonly Dictionary<Type, ISqlCalculationFormatter> _formatters = new Dictionary<Type, ISqlCalculationFormatter>();

		public CalculationToSql(ISecurityService securityService, ISystemSettings systemSettings)
		{
			_securityService = securityService;
			_systemSettings = systemSettings;
			// Every class in this assembly that implements ISqlCalculationFormatter is scanned.
			// Each EntityFilterExpressionAttribute on such a class registers a new instance,
			// created through its parameterless constructor, for the named expression type.
			var types = Assembly.GetExecutingAssembly().GetTypes().Where(type => type.GetInterfaces().Contains(typeof(ISqlCalculationFormatter))).ToList();
			foreach (var type in types)
			{
				var attributes = type.GetCustomAttributes(typeof(EntityFilterExpressionAttribute), false);
				foreach (EntityFilterExpressionAttribute attribute in attributes)
					RegisterFormatter(attribute.ExpressionType, (ISqlCalculationFormatter)Activator.CreateInstance(type));
			}
		}

		public void RegisterFormatter(Type expressionType, ISqlCalculationFormatter formatter)
		{
			// Dictionary.Add throws ArgumentException if the expression type already has a
			// formatter, so registering a replacement must come after UnregisterFormatter.
			_formatters.Add(expressionType, formatter);
		}

		public void UnregisterFormatter(Type expressionType)
		{
			_formatters.Remove(expressionType);
		}

		public SqlFunction ExpressionToSql(Expression calculation, EntityType type, EntityType functionType, ISqlAdapter adapter, List<IRuntimePropertyInfo> providingProperties, string columnPrefix, out bool canConvert, out List<SqlFunctionRecursiveCall> recursionFunctions, bool createMethods, IStructureProvider baseStructureProvider)
		{
			// The out list is created before the null check, so callers get a non-null list even
			// when null is returned. The context shares this list, so formatters can append
			// recursive calls to it.
			recursionFunctions = new List<SqlFunctionRecursiveCall>();
			canConvert = true;
			if (calculation == null)
				return null;

			var context = new CalculationFormatterContext(adapter, _securityService, _systemSettings, baseStructureProvider)
			{
				MainType = type,
				FunctionType = functionType,
				UidParameter = new SqlStoredProcedureParameter("UID", null),
				Adapter = adapter,
				RecursiveFunctions = recursionFunctions,
				ProvidingProperties = providingProperties,
				AllGeneratedParameters = new List<SqlStoredProcedureParameter>(),
				ColumnPrefix = columnPrefix,
				UseFunctions = true,
				CreateMethods = createMethods
			};
			// UID is added first, so the resulting function always has UID as its first parameter.
			context.AllGeneratedParameters.Add(new SqlStoredProcedureParameter("UID", null));

			Type resultType;
			var body = ExpressionToSql(calculation, context, out canConvert, out resultType);
			if (canConvert)
			{
				// A bare predicate cannot be a T-SQL scalar value, so it becomes CASE WHEN
				// predicate THEN 1 ELSE 0. CASE and ISNULL results are already values and are left
				// as they are.
				if (body is SqlConditionBase && !(body is SqlConditionCaseFunction) && !(body is SqlIsNullFunction))
				{
					body = new SqlConditionCaseFunction
					{
						Body = new Dictionary<SqlConditionBase, SqlStatement>
						{
							{ body as SqlConditionBase, new SqlConstant(1)}
						},
						Else = new SqlConstant(0),
						FormatForCondition = true
					};
				}
				var function = new SqlFunction {Body = body};
				foreach (var columnName in context.AllGeneratedParameters)
				{
					// Parameters are deduplicated by name, and the first occurrence is kept.
					if (function.Parameters.All(p => p.Name != columnName.Name))
						function.Parameters.Add(new SqlFunctionParameter { Name = columnName.Name });
				}
				return function;
			}
			return null;
		}

		public SqlStatement ExpressionToSql(Expression calculation, CalculationFormatterContext context, out bool canConvert, out Type resultType, bool convertToString = false)
		{
			resultType = null;
			canConvert = true;
			if (calculation == null)
				return null;

			ISqlCalculationFormatter formatter;
			// The lookup uses the exact runtime type, so a subclass of a registered expression
			// type finds no formatter and is reported as not convertible.
			if (_formatters.TryGetValue(calculation.GetType(), out formatter))
			{
				var expression = formatter.Format(calculation, context, this, out canConvert, out resultType, convertToString);
				if (canConvert)
					return expression;
			}
			canConvert = false;
			return null;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class EntityFilterExpressionAttribute : Attribute
	{
		private readonly Type _type;

		public EntityFilterExpressionAttribute(Type type)
		{
			_type = type;
		}

		public Type ExpressionType
		{
			get { return _type; }
		}
	}
}
