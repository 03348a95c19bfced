/*
 * Compiles a last-item list function into SQL that yields an entity. The list is compiled in a
 * child context, every sort direction of the query is reversed, and the query is limited to one
 * row. The child's recursive functions and generated parameters are merged into the caller's
 * context, and the query is returned without brackets.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using System.Linq.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using System.Data.SqlClient;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.ListExpressions
{
    /// <summary>
    /// Форматтер reverse select функции
    /// </summary>
    [EntityFilterExpression(typeof(ListLastItemFunction))]
    internal class ListLastItemFunctionFormatter : ISqlCalculationFormatter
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
            var listFunction = (expression as ListLastItemFunction).List;
            // Fixed to an entity type; the type reported by the inner list compilation is
            // discarded.
            resultType = typeof(IEntity);

            // The child context is typed to the list items and records the caller's function type
            // under ContainerType.
            var childrenContext = context.Clone(context, listFunction.GetListItemType(context.MainType), listFunction.GetListItemType(context.MainType), null, new Dictionary<string, object> { { "ContainerType", context.FunctionType } });
            childrenContext.SelectQuery = context.SelectQuery;
            var selectQuery = calculationToSql.ExpressionToSql(listFunction, childrenContext, out isCorrect, out var innerType) as SqlSelectQuery;
            // Null is returned on an inner failure or a non-select result, before anything is
            // merged into the caller.
            if (!isCorrect || selectQuery == null)
            {
                return null;
            }
            context.RecursiveFunctions.AddRange(childrenContext.RecursiveFunctions);
            context.AllGeneratedParameters.AddRange(childrenContext.AllGeneratedParameters);
            // Ascending becomes Descending, and anything else becomes Ascending. For example, Name
            // descending turns into Name ascending. With no sort columns, nothing changes and the
            // query equals the one the first-item formatter builds.
            foreach (var sortColumn in selectQuery.SortColumns)
            {
                sortColumn.Direction = sortColumn.Direction == SortOrder.Ascending
                    ? SortOrder.Descending
                    : SortOrder.Ascending;
            }
            // TOP 1 after the flip selects the row that ends the original order.
            selectQuery.Top = 1;
            return selectQuery;
        }
    }
}
