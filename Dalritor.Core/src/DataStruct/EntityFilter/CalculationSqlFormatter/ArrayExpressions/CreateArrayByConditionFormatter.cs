/*
 * Formats CreateArrayByConditionFunction as a SELECT of uids from the view of the entity type
 * named in the function, filtered by the function's condition. It clones the context for that type
 * and gives the clone a fresh alias, the select query and an alias tree. The condition is
 * formatted in the clone and ANDed into the query's WHERE. Recursive functions and generated
 * parameters gathered by the clone are then added to the caller's context.
 */
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using System;
using System.Linq.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.ArrayExpressions
{
    /// <summary>Форматирует функцию CreateArrayByConditionFunction.</summary>
    [EntityFilterExpression(typeof(CreateArrayByConditionFunction))]
    class CreateArrayByConditionFormatter : ISqlCalculationFormatter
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
            var arrExpr = expression as CreateArrayByConditionFunction;
            // The entity type is looked up by the name held in the function's type argument.
            var containerType = context.Model.GetEntityType(arrExpr.Type.Argument);
            // The clone uses the container type as both main type and function type, so the
            // condition is formatted against that type instead of the caller's.
            var newContext = context.Clone(context.ParentContext, containerType, containerType, null, null);

            const string mainAliasPref = "t";
            // The alias is t plus a GUID with dashes turned into underscores, so nested array
            // queries do not reuse each other's aliases.
            string mainAlias = mainAliasPref + Guid.NewGuid().ToString().Replace("-", "_");

            SqlSelectQuery selectQuery = new SqlSelectQuery();
            selectQuery.Columns.Add(new SqlAliasableObject(mainAlias, Dalritor.Core.QueryBuilder.CoreConstants.UID_PROPERTY_NAME));
            selectQuery.From = new SqlFromClause
            {
                Tables = new SqlFromTableList
                {
                    new SqlFromTable(new SqlAliasableObject(new[] { "model", "v" + containerType.Name + (context.UseViews ? "" : "_Persistent") }, mainAlias))
                }
            };

            // The clone must hold the query, main alias and alias tree before the condition is
            // formatted, because formatters read MainAlias from the context.
            newContext.SelectQuery = selectQuery;
            newContext.MainAlias = mainAlias;
            newContext.Aliases = new TypeQueryStructureElement(containerType) { Alias = mainAlias };

            Type conditionResultType;
            var condition = calculationToSql.ExpressionToSql(arrExpr.Condition, newContext, out isCorrect, out conditionResultType);

            // If the condition fails, isCorrect is false and nothing is added to the caller's
            // context.
            if (!isCorrect)
                return null;

            // A CASE result is switched to its condition form before being ANDed into the WHERE.
            if (condition is SqlCaseFunction)
                ((SqlCaseFunction)condition).FormatForCondition = true;

            // The cast requires the formatted condition to be a SqlConditionBase.
            selectQuery.Condition.And((SqlConditionBase)condition);

            // The clone's recursive functions and parameters are added to the caller's context so
            // that they stay in use after the clone is dropped.
            context.RecursiveFunctions.AddRange(newContext.RecursiveFunctions);
            context.AllGeneratedParameters.AddRange(newContext.AllGeneratedParameters);

            return selectQuery;
        }
    }
}
