/*
 * Computes an item's position within a list as SQL. The list is compiled in a child context. Its
 * first column is replaced by a ROW_NUMBER() numbered in the list's sort order, and the child's
 * main alias is added as a UID column. That query is then wrapped as a derived table, and an outer
 * query selects the _RowNum of the row whose UID equals the context's UID parameter. The outer
 * query is returned in brackets, after the child's recursive functions and parameters are merged
 * into the caller.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.ListExpressions
{
    /// <summary>
    /// Форматтер position функции
    /// </summary>
    [EntityFilterExpression(typeof(ListItemPositionFunction))]
    internal class ListItemPositionFormatter : ISqlCalculationFormatter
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
            var customExpression = (expression as ListItemPositionFunction).List;
            var type = customExpression.GetListItemType(context.MainType);
            var childrenContext = context.Clone(context, type, type, null, new Dictionary<string, object> { { "ContainerType", context.FunctionType } });
            childrenContext.SelectQuery = context.SelectQuery;
            // resultType comes straight from the inner list compilation and is not changed to a
            // numeric type here.
            var selectQuery = calculationToSql.ExpressionToSql(customExpression, childrenContext, out isCorrect, out resultType) as SqlSelectQuery;
            // Null is returned when the list does not compile to a select query; nothing is merged
            // into the caller in that case.
            if (!isCorrect || selectQuery == null)
            {
                return null;
            }
            context.RecursiveFunctions.AddRange(childrenContext.RecursiveFunctions);
            context.AllGeneratedParameters.AddRange(childrenContext.AllGeneratedParameters);
            // The sort columns move into the OVER clause so that numbering follows list order. For
            // example, sort columns Name ascending and Date descending give "ORDER BY <Name> ASC,
            // <Date> DESC", each column written by the context's adapter; an unspecified direction
            // adds no suffix.
            if (selectQuery.SortColumns.Count > 0)
            {
                var orderByParts = selectQuery.SortColumns.Select(column => column.Column.Actual.Write(context.Adapter) + (column.Direction == SortOrder.Ascending ? " ASC" : column.Direction == SortOrder.Descending ? " DESC" : string.Empty));
                var orderBy = "ORDER BY "
                              + string.Join(", ", orderByParts);
                selectQuery.Columns[0] =
                    new SqlAliasableObject(new SqlRowNumberFunction
                    {
                        Over = new SqlAliasableObject(orderBy)
                    }, "_RowNum");
                // Cleared because the order now lives inside OVER, and SQL Server rejects ORDER BY
                // in a derived table that has no TOP.
                selectQuery.SortColumns.Clear();
            }
            else
            {
                // With no sort columns, the row number function is built without an OVER ordering.
                selectQuery.Columns[0] =
                    new SqlAliasableObject(new SqlRowNumberFunction(), "_RowNum");
            }
            // The UID column exposes each item's identity so the outer condition can find the
            // requested item.
            selectQuery.Columns.Add(new SqlAliasableObject(childrenContext.MainAlias, "UID"));
            var rowOuterQuery = new SqlSelectQuery();
            rowOuterQuery.From = new SqlFromClause()
            {
                Tables =
                {
                    new SqlFromTable(new SqlAliasableObject(selectQuery.SurroundWithBracket()))
                }
            };
            // Only the row number is selected for the matching item; for example, an item standing
            // third in list order yields 3.
            rowOuterQuery.Columns.Add(new SqlAliasableObject("_RowNum"));
            rowOuterQuery.Condition = SqlCondition.Equals(new SqlAliasableObject("UID"), context.UidParameter);

            return rowOuterQuery.SurroundWithBracket();
        }
    }
}
