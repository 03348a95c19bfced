/*
 * Turns a list expression into a bracketed query that averages the list's first column. The item
 * expression is passed to the list formatting through the cloned context. The first column of the
 * returned select is then wrapped in AVG, in one of three ways depending on its shape. resultType
 * is whatever the list formatting reports.
 */
namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.ListExpressions
{
    using Dalritor.Core.QueryBuilder.Data;
    using Dalritor.Core.QueryBuilder.Interfaces;
    using DataStruct.EntityFilter.Expressions.ListExpressions;
    using DataStruct.EntityFilter.Utilities;
    using System;
    using System.Collections.Generic;

    [EntityFilterExpression(typeof(ListAverageFunction))]
    internal class ListAverageFunctionFormatter : ISqlCalculationFormatter
    {
        #region Methods

        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            CreateListBaseFunction exp = (expression as ListAverageFunction).List;
            Expression itemExpression = (expression as ListAverageFunction).ItemExpression;

            EntityType itemType = exp.GetListItemType(context.MainType);

            // ItemFunction tells the list formatting what each item contributes, and that value
            // becomes the first column averaged below.
            CalculationFormatterContext listContext = context.Clone(context, itemType, itemType, null, new Dictionary<string, object>()
                                                                                                        {
                                                                                                            { "ItemFunction", itemExpression },
                                                                                                            { "ContainerType", context.FunctionType }
                                                                                                        });
            listContext.SelectQuery = context.SelectQuery;

            //Подзапрос не содержит условия сортировок
            listContext.IgnoreSortingSettings = true;

            // resultType comes directly from this call and is not overridden, unlike the count
            // formatter.
            SqlSelectQuery list = calculationToSql.ExpressionToSql(exp, listContext, out isCorrect, out resultType) as SqlSelectQuery;
            if (!isCorrect || list == null)
            {
                return null;
            }

            context.RecursiveFunctions.AddRange(listContext.RecursiveFunctions);
            context.AllGeneratedParameters.AddRange(listContext.AllGeneratedParameters);

            list.SortColumns.Clear();

            // Only Columns[0] is inspected. Any other columns stay as they are.
            if (list.Columns[0] is SqlAliasableObject)
            {
                if ((list.Columns[0] as SqlAliasableObject).Actual is SqlSelectQuery)
                {
                    list.SurroundWithBrackets = true;
                    // Example: the default Guid string has 36 characters with 4 dashes. Replacing
                    // the dashes with underscores and prefixing "t" gives a 37-character alias
                    // that is a valid identifier.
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
                                    // The list becomes a derived table under the generated alias.
                                    // The outer select then averages the aliased column of that
                                    // table, not the subquery expression itself.
                                    Table = new SqlAliasableObject(list, tableAlias),
                                },
                            },
                        },
                        Columns = new List<SqlStatement>
                        {
                               new SqlAggregateColumn
                               {
                                    AggregatesFunction = SqlAggregates.AVG,
                                    ColumnDefinition = new SqlAliasableObject(tableAlias, columnAlias),
                               },
                        },
                    };
                    // This branch returns the new outer query, and the original list becomes its
                    // inner table.
                    return result.SurroundWithBracket();
                }
                else
                {
                    // For an aliased plain expression, the expression is wrapped in AVG and keeps
                    // its alias, so column names seen by callers do not change.
                    list.Columns[0] = new SqlAggregateColumn
                    {
                        AggregatesFunction = SqlAggregates.AVG,
                        ColumnDefinition = (list.Columns[0] as SqlAliasableObject).Actual,
                        Alias = (list.Columns[0] as SqlAliasableObject).Alias,
                    };
                }
            }
            else
            {
                // An unaliased column is wrapped in AVG directly and gets no alias.
                list.Columns[0] = new SqlAggregateColumn { AggregatesFunction = SqlAggregates.AVG, ColumnDefinition = list.Columns[0] };
            }

            return list.SurroundWithBracket();
        }

        #endregion
    }
}
