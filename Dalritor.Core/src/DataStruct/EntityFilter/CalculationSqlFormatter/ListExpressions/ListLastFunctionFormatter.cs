/*
 * Compiles a last-item list function into SQL. The list and its per-item expression are compiled
 * in a child context. Every sort direction of the resulting query is then reversed, and TOP 1
 * keeps the row that was last in the original order. The child's recursive functions and generated
 * parameters are merged back into the caller, and the query is returned in brackets.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.ListExpressions
{
    /// <summary>
    /// Форматтер last функции
    /// </summary>
    [EntityFilterExpression(typeof(ListLastFunction))]
    internal class ListLastFunctionFormatter : ISqlCalculationFormatter
    {
        /// <summary>
        /// Интерфейс ISqlCalculationFormatter
        /// </summary>
        /// <param name="expression">Выражение</param>
        /// <param name="context">Контекст</param>
        /// <param name="calculationToSql">Конвертер в слои</param>
        /// <param name="isCorrect">Корректность</param>
        /// <param name="resultType">Тип результата</param>
        /// <param name="convertToString">Форматированное значение</param>
        /// <returns>SQL(у) код</returns>
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType,
            bool convertToString = false)
        {
            var customExpression = expression as ListLastFunction;
            var listExpression = customExpression.List;
            var selectExpression = customExpression.ItemExpression;
            var type = listExpression.GetListItemType(context.MainType);
            // Besides ContainerType, the child context receives the item expression under
            // ItemFunction, which the inner list compilation can read.
            var childrenContext = context.Clone(context, type, type, null, new Dictionary<string, object> { { "ItemFunction", selectExpression }, { "ContainerType", context.FunctionType } });
            childrenContext.SelectQuery = context.SelectQuery;
            // resultType comes from the inner compilation, unlike the last-item formatter, which
            // fixes it to an entity.
            var selectQuery = calculationToSql.ExpressionToSql(listExpression, childrenContext, out isCorrect, out resultType) as SqlSelectQuery;
            if (!isCorrect || selectQuery == null)
            {
                return null;
            }
            context.RecursiveFunctions.AddRange(childrenContext.RecursiveFunctions);
            context.AllGeneratedParameters.AddRange(childrenContext.AllGeneratedParameters);
            // Ascending becomes Descending, and every other direction, including Descending,
            // becomes Ascending. For example, a list ordered by Date ascending is reordered by
            // Date descending, so TOP 1 returns the row with the latest date. With no sort
            // columns, nothing flips and the row is simply the first one returned.
            foreach (var sortColumn in selectQuery.SortColumns)
            {
                sortColumn.Direction = sortColumn.Direction == SortOrder.Ascending
                    ? SortOrder.Descending
                    : SortOrder.Ascending;
            }
            selectQuery.Top = 1;
            // Bracketed so that it can sit inside the enclosing SQL as a subquery, unlike the
            // unbracketed query returned by the last-item formatter.
            return selectQuery.SurroundWithBracket();
        }
    }
}
