/*
 * Compiles a list minimum into SQL. The list and its item expression are compiled in a child
 * context that ignores sorting settings, and leftover sort columns are removed. The first column
 * is then turned into MIN. A first column that is itself a subquery instead makes the list a
 * derived table under a generated alias, with an outer query taking MIN of that column. The
 * child's recursive functions and parameters are merged into the caller before the aggregate is
 * built.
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
    /// Форматтер Min функции
    /// </summary>
    [EntityFilterExpression(typeof(ListMinFunction))]
    internal class ListMinFunctionFormatter : ISqlCalculationFormatter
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
        public SqlStatement Format(Expression expression, CalculationFormatterContext context,
                                   ICalculationToSql calculationToSql, out bool isCorrect,
                                   out Type resultType, bool convertToString = false)
        {
            var customExpression = expression as ListMinFunction;
            var listExpression = customExpression.List;
            var selectExpression = customExpression.ItemExpression;

            var type = listExpression.GetListItemType(context.MainType);

            var childrenContext = context.Clone(context, type, type, null,
                new Dictionary<string, object> { { "ItemFunction", selectExpression }, { "ContainerType", context.FunctionType } });
            childrenContext.SelectQuery = context.SelectQuery;
            // Sorting settings are switched off before the list is compiled, because the order of
            // rows cannot change a minimum.
            childrenContext.IgnoreSortingSettings = true;

            var selectQuery = calculationToSql.ExpressionToSql(listExpression, childrenContext, out isCorrect, out resultType) as SqlSelectQuery;

            // Null is returned when the list fails to compile or is not a select query, before any
            // merge into the caller.
            if (!isCorrect || selectQuery == null)
            {
                return null;
            }

            context.RecursiveFunctions.AddRange(childrenContext.RecursiveFunctions);
            context.AllGeneratedParameters.AddRange(childrenContext.AllGeneratedParameters);

            // Remaining sort columns are removed, because SQL Server rejects ORDER BY in a
            // subquery that has no TOP.
            selectQuery.SortColumns.Clear();
            // Only the first column is aggregated, which presumes the inner query has at least one
            // column.
            if (selectQuery.Columns[0] is SqlAliasableObject aliasableObject)
            {
                // SQL Server refuses an aggregate over an expression that contains a subquery, so
                // the value is first turned into a named column of a derived table.
                if (aliasableObject.Actual is SqlSelectQuery)
                {
                    selectQuery.SurroundWithBrackets = true;
                    // The alias is "t" plus a GUID whose dashes are replaced by underscores, 37
                    // characters long. This gives a valid identifier that differs on each call.
                    string prefixtT = "t" + Guid.NewGuid().ToString().Replace("-", "_");
                    // The outer MIN refers to the subquery column by this alias, qualified with
                    // the derived table's alias.
                    string nameColumn = aliasableObject.Alias;
                    // This bracketed outer query is returned directly and does not go through the
                    // final bracketing step.
                    return new SqlSelectQuery
                    {
                        SurroundWithBrackets = true,
                        From = new SqlFromClause
                        {
                            SurroundWithBrackets = true,
                            Tables =
                           {
                               new SqlFromTable
                               {
                                   Table   = new SqlAliasableObject(selectQuery, prefixtT)
                               }
                           }
                        },
                        Columns =
                        {
                            new SqlAggregateColumn
                            {
                                AggregatesFunction = SqlAggregates.MIN,
                                ColumnDefinition   = new SqlAliasableObject(prefixtT, nameColumn)
                            }
                        }
                    };
                }
                else
                {
                    // MIN is applied to the aliased column's underlying expression, and its alias
                    // is kept so the column name is unchanged.
                    selectQuery.Columns[0] = new SqlAggregateColumn
                    {
                        AggregatesFunction = SqlAggregates.MIN,
                        ColumnDefinition = aliasableObject.Actual,
                        Alias = aliasableObject.Alias
                    };
                }
            }
            else
            {
                // An unaliased first column is wrapped unchanged, and the aggregate carries no
                // alias.
                selectQuery.Columns[0] = new SqlAggregateColumn { AggregatesFunction = SqlAggregates.MIN, ColumnDefinition = selectQuery.Columns[0] };
            }
            return selectQuery.SurroundWithBracket();
        }
    }
}
