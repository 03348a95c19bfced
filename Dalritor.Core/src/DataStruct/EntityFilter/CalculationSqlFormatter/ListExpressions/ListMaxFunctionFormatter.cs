/*
 * Compiles a list maximum into SQL. The list and its item expression are compiled in a child
 * context with sorting settings ignored, leftover sort columns are dropped, and the first column
 * is wrapped in MAX. When that first column is itself a subquery, the list query becomes a derived
 * table under a generated alias, and a new outer query takes MAX of the aliased column instead.
 * The child's recursive functions and parameters are merged back before either shape is built.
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
    /// Форматтер Max функции
    /// </summary>
    [EntityFilterExpression(typeof(ListMaxFunction))]
    internal class ListMaxFunctionFormatter : ISqlCalculationFormatter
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
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect,
            out Type resultType,
            bool convertToString = false)
        {
            var customExpression = expression as ListMaxFunction;
            var listExpression = customExpression.List;
            var selectExpression = customExpression.ItemExpression;

            var type = listExpression.GetListItemType(context.MainType);
            var childrenContext = context.Clone(context, type, type, null,
                new Dictionary<string, object> { { "ItemFunction", selectExpression }, { "ContainerType", context.FunctionType } });
            childrenContext.SelectQuery = context.SelectQuery;
            // Set before compilation so that the inner list is built without its sorting settings,
            // because order has no effect on a maximum.
            childrenContext.IgnoreSortingSettings = true;
            var selectQuery = calculationToSql.ExpressionToSql(listExpression, childrenContext, out isCorrect, out resultType) as SqlSelectQuery;

            // Null is returned on an inner failure or a non-select result; the caller context is
            // left untouched.
            if (!isCorrect || selectQuery == null)
            {
                return null;
            }

            context.RecursiveFunctions.AddRange(childrenContext.RecursiveFunctions);
            context.AllGeneratedParameters.AddRange(childrenContext.AllGeneratedParameters);

            // Any sort columns that remain are removed, because SQL Server rejects ORDER BY in a
            // subquery without TOP.
            selectQuery.SortColumns.Clear();
            // Only the first column is aggregated, so the inner query must have at least one
            // column.
            if (selectQuery.Columns[0] is SqlAliasableObject aliasableObject)
            {
                // SQL Server rejects an aggregate over an expression containing a subquery, so the
                // value is first exposed as a plain column of a derived table.
                if (aliasableObject.Actual is SqlSelectQuery)
                {
                    selectQuery.SurroundWithBrackets = true;
                    // The alias is "t" followed by a GUID with dashes turned into underscores, 37
                    // characters in all. This gives a valid identifier that does not repeat across
                    // calls.
                    string prefixtT = "t" + Guid.NewGuid().ToString().Replace("-", "_");
                    // The outer MAX reads the subquery column through this alias, qualified by the
                    // derived table's alias.
                    string nameColumn = aliasableObject.Alias;
                    // This branch returns its own bracketed query directly and skips the final
                    // bracketing step.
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
                                AggregatesFunction = SqlAggregates.MAX,
                                ColumnDefinition   = new SqlAliasableObject(prefixtT, nameColumn)
                            }
                        }
                    };
                }
                else
                {
                    // A plain aliased column is replaced by MAX over its underlying expression,
                    // and the alias is kept so that the column name stays the same.
                    selectQuery.Columns[0] = new SqlAggregateColumn
                    {
                        AggregatesFunction = SqlAggregates.MAX,
                        ColumnDefinition   = aliasableObject.Actual,
                        Alias = aliasableObject.Alias
                    };
                }
            }
            else
            {
                // An unaliased first column is wrapped as it is, and the aggregate gets no alias.
                selectQuery.Columns[0] = new SqlAggregateColumn { AggregatesFunction = SqlAggregates.MAX, ColumnDefinition = selectQuery.Columns[0] };
            }
            return selectQuery.SurroundWithBracket();
        }
    }
}
