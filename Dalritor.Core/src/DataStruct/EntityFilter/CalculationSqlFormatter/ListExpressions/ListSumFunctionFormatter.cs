/*
 * Formats a list-sum function. The list is formatted as a SELECT in a cloned item-type context
 * that carries the item expression and the caller's function type and shares the caller's
 * SelectQuery. The first column is then wrapped in SUM. When that column is itself a subquery, the
 * SELECT becomes a derived table and is summed from an outer query. Recursive functions and
 * parameters found while formatting the list are copied back to the caller, and the returned SQL
 * is bracketed.
 */
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using System;
using System.Collections.Generic;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.ListExpressions
{
    [EntityFilterExpression(typeof(ListSumFunction))]
    class ListSumFunctionFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            ListSumFunction func = expression as ListSumFunction;
            CreateListBaseFunction list = func.List;
            Expression itemExpression = func.ItemExpression;
            EntityType itemType = list.GetListItemType(context.MainType);
            var newContext = context.Clone(context, itemType, itemType, null, new Dictionary<string, object>() { { "ItemFunction", itemExpression }, { "ContainerType", context.FunctionType } });
            newContext.SelectQuery = context.SelectQuery;
            newContext.IgnoreSortingSettings = true;
            var subSelect = calculationToSql.ExpressionToSql(list, newContext, out isCorrect, out resultType, false) as SqlSelectQuery;
            if (!isCorrect || subSelect == null)
                return null;
            context.RecursiveFunctions.AddRange(newContext.RecursiveFunctions);
            context.AllGeneratedParameters.AddRange(newContext.AllGeneratedParameters);
            // Row order does not change a sum, so the sort columns are dropped.
            subSelect.SortColumns.Clear();
            // Only the first column is summed, so the list SELECT must have at least one column.
            if (subSelect.Columns[0] is SqlAliasableObject)
            {
                // SQL Server rejects an aggregate over an expression that contains a subquery, so
                // here SUM is applied to a column of a derived table instead.
                if ((subSelect.Columns[0] as SqlAliasableObject).Actual is SqlSelectQuery)
                {
                    subSelect.SurroundWithBrackets = true;
                    // A GUID gives a derived-table alias that is unlikely to clash, and its dashes
                    // are replaced because they are not valid in an unbracketed identifier.
                    string alias = "t" + Guid.NewGuid().ToString().Replace("-", "_");
                    string externalAlias = (subSelect.Columns[0] as SqlAliasableObject).Alias;
                    // The outer query has the form SELECT SUM(alias.column) FROM (subquery) alias.
                    // It reuses the inner column's alias so that the reference matches.
                    var newSelect = new SqlSelectQuery
                    {
                        From = new SqlFromClause { SurroundWithBrackets = true, Tables = new SqlFromTableList { new SqlFromTable { Table = new SqlAliasableObject(subSelect, alias) } } },
                        Columns = new List<SqlStatement> { new SqlAggregateColumn { AggregatesFunction = SqlAggregates.SUM, ColumnDefinition = new SqlAliasableObject(new string[] { alias, externalAlias }) } }
                    };
                    return newSelect.SurroundWithBracket();
                }
                else
                {
                    // A plain aliased column is summed in place, and its alias is kept.
                    subSelect.Columns[0] = new SqlAggregateColumn { AggregatesFunction = SqlAggregates.SUM, ColumnDefinition = (subSelect.Columns[0] as SqlAliasableObject).Actual, Alias = (subSelect.Columns[0] as SqlAliasableObject).Alias };
                }
            }
            else
            {
                // An unaliased column is wrapped directly in SUM.
                subSelect.Columns[0] = new SqlAggregateColumn { AggregatesFunction = SqlAggregates.SUM, ColumnDefinition = subSelect.Columns[0] };
            }
            return subSelect.SurroundWithBracket();
        }
    }
}
