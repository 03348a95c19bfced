/*
 * Formats ArrayIntersectNotEmptyFunction as a boolean SQL condition that holds when two arrays
 * share at least one uid. Both arrays are formatted through calculationToSql with sorting settings
 * ignored, and any sort columns left on select queries are cleared. The first array becomes the
 * derived table ain1. A constant second array is matched with IN on ain1's uid; any other second
 * array is joined as ain2 on equal uids. The result compares the bracketed COUNT(*) of that query
 * with zero.
 */
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using System;
using System.Linq.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.ArrayExpressions
{
    /// <summary>Форматтер для функции ArrayIntersectNotEmptyFunction.</summary>
    [EntityFilterExpression(typeof(ArrayIntersectNotEmptyFunction))]
    class ArrayIntersectNotEmptyFormatter : ISqlCalculationFormatter
    {
        /// <summary>Форматирует указанное выражение.</summary>
        /// <param name="expression">Выражение, которое надо форматировать.</param>
        /// <param name="context">Контекст для форматирования выражения в SQL.</param>
        /// <param name="calculationToSql">Форматтер выражения в SQL.</param>
        /// <param name="isCorrect">Если <c>true</c>, то удалось успешно сформировать выражение.</param>
        /// <param name="resultType">Тип результата.</param>
        /// <param name="convertToString">Конвертировать в строку.</param>
        /// <returns>SQL выражение.</returns>
        public Dalritor.Core.QueryBuilder.Interfaces.SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            // The result type is bool whatever the arrays' types are.
            resultType = typeof(bool);
            var arrayExpression = expression as ArrayIntersectNotEmptyFunction;
            Type array1ResultType;
            
            // Saves the caller's IgnoreSortingSettings and forces it on while both arrays are
            // formatted, since ordering has no effect on a count. The saved value is put back
            // after the second array.
            bool ignoreSortingsSettings = context.IgnoreSortingSettings;
            context.IgnoreSortingSettings = true;
            // A failed nested call returns null at once, with isCorrect already false from that
            // call.
            var arr1 = calculationToSql.ExpressionToSql(arrayExpression.Array1, context, out isCorrect, out array1ResultType);
            if (!isCorrect)
                return null;
            
            Type array2ResultType;
            var arr2 = calculationToSql.ExpressionToSql(arrayExpression.Array2, context, out isCorrect, out array2ResultType);
            if (!isCorrect)
                return null;
            context.IgnoreSortingSettings = ignoreSortingsSettings;

            // Sort columns that remain on a select query are removed before it becomes a derived
            // table or an IN list.
            if (arr1 is SqlSelectQuery)
                ((SqlSelectQuery)arr1).SortColumns.Clear();
            if (arr2 is SqlSelectQuery)
                ((SqlSelectQuery)arr2).SortColumns.Clear();

            var selectQuery = new SqlSelectQuery();
            selectQuery.Columns.Add(new SqlAggregateColumn { AggregatesFunction = SqlAggregates.COUNT, ColumnDefinition = new SqlAliasableObject("*") });
            // The derived table is emitted with WithNoLock set to false, as is the join below.
            selectQuery.From = new SqlFromClause(new [] { new SqlFromTable(new SqlAliasableObject(Dalritor.Core.QueryBuilder.Interfaces.SqlWriterHelper.SurroundWithBracket(arr1), "ain1")) { WithNoLock = false } });

            // A constant second array becomes the right side of an IN test on ain1's uid, so no
            // join is built.
            if (arrayExpression.Array2 is Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions.ConstantExpression)
                selectQuery.Condition = new SqlCondition(new SqlAliasableObject("ain1", Dalritor.Core.QueryBuilder.CoreConstants.UID_PROPERTY_NAME), SqlRelationOperators.In, arr2);
            else
            {
                // Other second arrays are joined as ain2, so only rows with the same uid on both
                // sides are counted.
                var fromTable = selectQuery.From.Tables[0];
                fromTable.Join = new SqlJoin
                {
                    Table = new SqlAliasableObject(Dalritor.Core.QueryBuilder.Interfaces.SqlWriterHelper.SurroundWithBracket(arr2), "ain2"),
                    Predicate = SqlCondition.Equals(new SqlAliasableObject("ain1", Dalritor.Core.QueryBuilder.CoreConstants.UID_PROPERTY_NAME),
                        new SqlAliasableObject("ain2", Dalritor.Core.QueryBuilder.CoreConstants.UID_PROPERTY_NAME)),
                    WithNoLock = false
                };
            }

            // For example, if the arrays share two uids the count is 2 and 2 > 0 is true; with no
            // shared uid the count is 0 and the condition is false.
            var innerSqlStatement = new SqlCondition(Dalritor.Core.QueryBuilder.Interfaces.SqlWriterHelper.SurroundWithBracket(selectQuery), SqlRelationOperators.GreaterThan, new SqlConstant(0));

            return innerSqlStatement;
        }
    }
}
