/*
 * Compiles a previous-item list function into SQL. The list and its item expression are compiled
 * in a child context, and the query is limited to one row. A filter is added so that the UID of
 * the first FROM table equals the context's UID parameter. For each sort rule, a further filter
 * keeps rows at or before the caller's value of that property, and that rule's sort column is
 * reversed. Rules come from the list's constant sorting string when present, otherwise from the
 * defaults for the context's main type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.QueryBuilder.Data;
using System.Data.SqlClient;
using ConstantExpression = Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions.ConstantExpression;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.ListExpressions
{
    /// <summary>
    /// Форматтер Prev функции
    /// </summary>
    [EntityFilterExpression(typeof(ListPrevFunction))]
    internal class ListPrevFunctionFormatter : ISqlCalculationFormatter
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
        public SqlStatement Format(Expression expression,
                                   CalculationFormatterContext context,
                                   ICalculationToSql calculationToSql,
                                   out bool isCorrect,
                                   out Type resultType,
                                   bool convertToString = false)
        {
            var customExpression = expression as ListPrevFunction;
            var listExpression = customExpression.List;
            var selectExpression = customExpression.ItemExpression;

            var type = listExpression.GetListItemType(context.MainType);
            var childrenContext = context.Clone(context, type, type, null,
                new Dictionary<string, object> { { "ItemFunction", selectExpression }, { "ContainerType", context.FunctionType } });
            childrenContext.SelectQuery = context.SelectQuery;
            var selectQuery = calculationToSql.ExpressionToSql(listExpression, childrenContext, out isCorrect, out resultType) as SqlSelectQuery;

            if (!isCorrect || selectQuery == null)
            {
                return null;
            }

            context.RecursiveFunctions.AddRange(childrenContext.RecursiveFunctions);
            context.AllGeneratedParameters.AddRange(childrenContext.AllGeneratedParameters);

            selectQuery.Top = 1;
            // The UID column is qualified by the alias of the first FROM table, so the inner query
            // needs at least one aliased table.
            selectQuery.Condition.And(new SqlCondition(context.UidParameter, SqlRelationOperators.Equal,
                            new SqlAliasableObject(selectQuery.From.Tables[0].Table.Alias, "UID"), true));

            // Only a constant string counts as a sort specification; any other Sorting expression,
            // null, or an empty string uses the default rules.
            string valueSort = (listExpression.Sorting as ConstantExpression)?.Value as string;

            var sortRules = !string.IsNullOrEmpty(valueSort)
                ? EntitySortUtils.GetSortRules(context.MainType, valueSort).ToArray()
                : EntitySortUtils.GetSortRules(context.MainType).ToArray();
            // Rule i drives sort column i of the inner query by position, so both must describe
            // the same properties in the same order.
            for (int i = 0; i < sortRules.Length; i++)
            {
                var sortPairRule                        = sortRules[i];
                var selectorTypePropertyAccessExpression = new EntityPropertyExpression(sortPairRule.Key.Path);
                // The property is compiled in the caller's context, not the child's, so the bound
                // is the outer value of that path.
                var sortValueExpression = calculationToSql.ExpressionToSql(selectorTypePropertyAccessExpression, context, out isCorrect, out _);
                // A single failing rule makes the whole result null, with isCorrect left false.
                if (!isCorrect)
                {
                    return null;
                }
                // The comparisons mirror the next-item formatter. A descending rule keeps rows at
                // or above the bound, and an ascending rule keeps rows at or below it. For
                // example, ascending by Date with a bound of 10 keeps rows with Date <= 10.
                if (sortPairRule.Value == SortDirection.Descending)
                {
                    selectQuery.Condition.And(new SqlCondition(selectQuery.SortColumns[i].Column, SqlRelationOperators.GreaterThanOrEqual,
                        sortValueExpression, false));
                }
                else
                {
                    selectQuery.Condition.And(new SqlCondition(selectQuery.SortColumns[i].Column, SqlRelationOperators.LessThanOrEqual,
                        sortValueExpression, false));
                }
                // In SqlClient's SortOrder, Ascending is 0 and Descending is 1, so 1 minus the
                // value swaps them: 0 becomes 1 and 1 becomes 0. Combined with TOP 1, this returns
                // the qualifying row nearest the bound rather than the one farthest from it.
                selectQuery.SortColumns[i].Direction = (SortOrder)(1 - (int)selectQuery.SortColumns[i].Direction);
            }

            return selectQuery.SurroundWithBracket();
        }
    }
}
