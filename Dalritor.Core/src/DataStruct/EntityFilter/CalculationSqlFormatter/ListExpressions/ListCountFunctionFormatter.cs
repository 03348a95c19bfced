/*
 * Turns a list expression into a query that counts the list's first column. The list is formatted
 * on a context cloned to its item type. The first column is then wrapped in COUNT, or, when that
 * column is itself an aliased subquery, the list becomes a derived table that an outer query
 * counts over. The result type is always Int32. Unlike the average formatter, none of the returned
 * queries is bracketed here.
 */
namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.ListExpressions
{
    using Dalritor.Core.QueryBuilder.Data;
    using Dalritor.Core.QueryBuilder.Interfaces;
    using DataStruct.EntityFilter.Expressions.ListExpressions;
    using DataStruct.EntityFilter.Utilities;
    using System;
    using System.Collections.Generic;

    [EntityFilterExpression(typeof(ListCountFunction))]
    internal class ListCountFunctionFormatter : ISqlCalculationFormatter
    {
        #region Methods

        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            CreateListBaseFunction exp = (expression as ListCountFunction).List;
            // resultType is fixed before formatting. The list's own type goes into a separate
            // variable, so a count reports Int32 even if the call fails.
            resultType = typeof(Int32);

            EntityType itemType = exp.GetListItemType(context.MainType);
            CalculationFormatterContext listContext = context.Clone(
                context,
                itemType,
                itemType,
                null,
                new Dictionary<string, object>
                {
                    { "ContainerType", context.FunctionType },
                });

            listContext.SelectQuery = context.SelectQuery;

            //Подзапрос не содержит условия сортировок
            listContext.IgnoreSortingSettings = true;

            // Ignoring sorting keeps ORDER BY out of a subquery whose row order does not affect
            // the count.
            SqlSelectQuery list = calculationToSql.ExpressionToSql(exp, listContext, out isCorrect, out Type isNull) as SqlSelectQuery;
            if (!isCorrect || list == null)
            {
                // This sets isCorrect to false for a non-select result as well, where
                // ExpressionToSql may have reported success.
                isCorrect = false;
                return null;
            }

            context.RecursiveFunctions.AddRange(listContext.RecursiveFunctions);
            context.AllGeneratedParameters.AddRange(listContext.AllGeneratedParameters);

            list.SortColumns.Clear();

            // Only the first column decides the shape of the count. Any other columns are left in
            // place.
            if (list.Columns[0] is SqlAliasableObject)
            {
                if ((list.Columns[0] as SqlAliasableObject).Actual is SqlSelectQuery)
                {
                    list.SurroundWithBrackets = true;
                    // Example: a default Guid string of 36 characters with 4 dashes becomes a
                    // 37-character alias starting with "t", used as the derived table's name.
                    string tableAlias = "t" + Guid.NewGuid().ToString().Replace("-", "_"), columnAlias = (list.Columns[0] as SqlAliasableObject).Alias;
                    SqlSelectQuery result = new SqlSelectQuery
                                            {
                                                From = new SqlFromClause
                                                       {
                                                           SurroundWithBrackets = true,
                                                           Tables = new SqlFromTableList
                                                                    {
                                                                        new SqlFromTable
                                                                        {
                                                                            Table = new SqlAliasableObject(list, tableAlias),
                                                                        },
                                                                    },
                                                       },
                                                Columns = new List<SqlStatement>
                                                {
                                                    new SqlAggregateColumn
                                                    {
                                                        AggregatesFunction = SqlAggregates.COUNT,
                                                        ColumnDefinition = new SqlAliasableObject(tableAlias, columnAlias),
                                                    },
                                                },
                                            };
                    // The outer counting query is returned without brackets, the same as the list
                    // returned at the end.
                    return result;
                }
                else
                {
                    // An aliased plain expression is wrapped in COUNT and keeps its alias.
                    list.Columns[0] = new SqlAggregateColumn
                                        {
                                            AggregatesFunction = SqlAggregates.COUNT,
                                            ColumnDefinition = (list.Columns[0] as SqlAliasableObject).Actual,
                                            Alias = (list.Columns[0] as SqlAliasableObject).Alias,
                                        };
                }
            }
            else
            {
                // An unaliased first column is wrapped in COUNT directly, with no alias.
                list.Columns[0] = new SqlAggregateColumn { AggregatesFunction = SqlAggregates.COUNT, ColumnDefinition = list.Columns[0] };
            }

            return list;
        }

        #endregion
    }
}
