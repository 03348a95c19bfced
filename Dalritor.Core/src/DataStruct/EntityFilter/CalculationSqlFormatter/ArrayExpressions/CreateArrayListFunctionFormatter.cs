using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.ArrayExpressions
{
    /// <summary>Форматирует функцию CreateArrayListFunction.</summary>
    [EntityFilterExpression(typeof(CreateArrayListFunction))]
    public class CreateArrayListFunctionFormatter : ISqlCalculationFormatter
    {
        /// <summary>Форматирует указанное выражение.</summary>
        /// <param name="expression">Выражение, которое надо форматировать.</param>
        /// <param name="context">Контекст для форматирования выражения в SQL.</param>
        /// <param name="calculationToSql">Форматтер выражения в SQL.</param>
        /// <param name="isCorrect">Если <c>true</c>, то удалось успешно сформировать выражение.</param>
        /// <param name="resultType">Тип результата.</param>
        /// <param name="convertToString">Конвертировать в строку.</param>
        /// <returns>SQL выражение.</returns>
        public Dalritor.Core.QueryBuilder.Interfaces.SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            resultType = typeof(IArrayType<>);
            var arrExpr = expression as CreateArrayListFunction;
            // The data is copied so the caller's dictionary is left unchanged.
            var newData = context.Data != null ? new Dictionary<string, object>(context.Data) : new Dictionary<string, object>();
            {
                // Existing entries in the copied data, for example when list functions are
                // nested, are replaced by this function's values.
                newData["ConditionExpression"] = arrExpr.Condition;
                newData["Sorting"] = arrExpr.Sorting;
            }
            // A ContainerType entry in the data replaces both the main type and the function type;
            // otherwise the caller's types are kept.
            var newMainType = newData.ContainsKey("ContainerType") ? newData["ContainerType"] as EntityType : context.MainType;
            var newFunctionType = newData.ContainsKey("ContainerType") ? newData["ContainerType"] as EntityType : context.FunctionType;
            var newContext = context.Clone(context.ParentContext, newMainType, newFunctionType, null, newData);
            // The caller's aliases are reused so that the array property resolves against the same
            // tables.
            newContext.Aliases = context.Aliases;

            Type arrayResultType;
            // Any result that is not a SqlSelectQuery becomes null here while isCorrect may still
            // be true.
            var ar = calculationToSql.ExpressionToSql(arrExpr.ArrayProperty, newContext, out isCorrect, out arrayResultType) as SqlSelectQuery;

            if (!isCorrect)
                return null;

            context.RecursiveFunctions.AddRange(newContext.RecursiveFunctions);
            context.AllGeneratedParameters.AddRange(newContext.AllGeneratedParameters);

            return ar;
        }
    }
}
