/*
 * Compiles a next-item list function into SQL. The list and its item expression are compiled in a
 * child context, and the query is limited to one row. A filter is added so that the UID of the
 * first FROM table equals the context's UID parameter. For each sort rule, a further filter keeps
 * rows at or beyond the caller's value of that property in the rule's direction. Rules come from
 * the list's constant sorting string when one is present, otherwise from the defaults for the
 * context's main type.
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
    /// Форматтер next функции
    /// </summary>
    [EntityFilterExpression(typeof(ListNextFunction))]
    internal class ListNextFunctionFormatter : ISqlCalculationFormatter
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
                                   out Type resultType, bool convertToString = false)
        {
            var customExpression = expression as ListNextFunction;
            var listExpression = customExpression.List;
            var selectExpression = customExpression.ItemExpression;
            var type = listExpression.GetListItemType(context.MainType);
            var childrenContext = context.Clone(context, type, type, null, new Dictionary<string, object> { { "ItemFunction", selectExpression }, { "ContainerType", context.FunctionType } });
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
            // must have at least one aliased table.
            selectQuery.Condition.And(new SqlCondition(context.UidParameter, SqlRelationOperators.Equal,
                new SqlAliasableObject(selectQuery.From.Tables[0].Table.Alias, "UID"), true));

            // Only a constant string is read as the sort specification; any other Sorting
            // expression, null, or an empty string falls back to the default rules.
            string valueSort = (listExpression.Sorting as ConstantExpression)?.Value as string;

            var sortRules = !string.IsNullOrEmpty(valueSort)
                ? EntitySortUtils.GetSortRules(context.MainType, valueSort).ToArray()
                : EntitySortUtils.GetSortRules(context.MainType).ToArray();
            // Rule i is paired with the inner query's sort column i by position, so both must list
            // the same properties in the same order.
            for (int i = 0; i < sortRules.Length; i++)
            {
                var sortPairRule                        = sortRules[i];
                var selectorTypePropertyAccessExpression = new EntityPropertyExpression(sortPairRule.Key.Path);
                // The property is compiled in the caller's context rather than the child's, so the
                // bound is the outer value of that property path.
                var sortValueExpression = calculationToSql.ExpressionToSql(selectorTypePropertyAccessExpression, context, out isCorrect, out _);
                // A failure on any rule discards the whole result as null, and isCorrect stays
                // false.
                if (!isCorrect)
                {
                    return null;
                }
                // For a descending rule, following rows hold values at or below the bound; for an
                // ascending rule, at or above it. For example, ascending by Date with a bound of
                // 10 keeps rows with Date >= 10. Equal values stay in because both comparisons are
                // non-strict.
                if (sortPairRule.Value == SortDirection.Descending)
                {
                    selectQuery.Condition.And(new SqlCondition(selectQuery.SortColumns[i].Column, SqlRelationOperators.LessThanOrEqual,
                        sortValueExpression, false));
                }
                else
                {
                    selectQuery.Condition.And(new SqlCondition(selectQuery.SortColumns[i].Column, SqlRelationOperators.GreaterThanOrEqual,
                        sortValueExpression, false));
                }
            }


            // Sort directions are left unchanged, so TOP 1 takes the first qualifying row in list
            // order.
            return selectQuery.SurroundWithBracket();
        }
    }
}
