/*
 * Formats ArrayIntersectSizeFunction as a SELECT COUNT(*) query that counts uid matches between
 * two arrays, reporting int as the result type. Both arrays are formatted through
 * calculationToSql, bracketed as derived tables ain1 and ain2, and joined on equal uid columns.
 * Sorting settings are not changed here, and sort columns are not cleared.
 */
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using System;
using System.Linq.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.ArrayExpressions
{
    /// <summary>Форматтер для функции ArrayIntersectSizeFunction.</summary>
    [EntityFilterExpression(typeof(ArrayIntersectSizeFunction))]
    class ArrayIntersectSizeFormatter : ISqlCalculationFormatter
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
            resultType = typeof(int);
            var arrayExpression = expression as ArrayIntersectSizeFunction;
            Type array1ResultType;
            // A failed nested call returns null at once, with isCorrect already false from that
            // call.
            var arr1 = calculationToSql.ExpressionToSql(arrayExpression.Array1, context, out isCorrect, out array1ResultType);
            if (!isCorrect)
                return null;

            Type array2ResultType;
            var arr2 = calculationToSql.ExpressionToSql(arrayExpression.Array2, context, out isCorrect, out array2ResultType);
            if (!isCorrect)
                return null;

            var selectQuery = new SqlSelectQuery();
            selectQuery.Columns.Add(new SqlAggregateColumn { AggregatesFunction = SqlAggregates.COUNT, ColumnDefinition = new SqlAliasableObject("*") });
            selectQuery.From = new SqlFromClause(new[] { new SqlFromTable(new SqlAliasableObject(Dalritor.Core.QueryBuilder.Interfaces.SqlWriterHelper.SurroundWithBracket(arr1), "ain1")) });
            var fromTable = selectQuery.From.Tables[0];
            // Each matching pair is counted. For example, ain1 uids {A, B, C} and ain2 uids {B, C,
            // D} give 2, and a uid listed twice on one side counts once for each match.
            fromTable.Join = new SqlJoin
            {
                Table = new SqlAliasableObject(Dalritor.Core.QueryBuilder.Interfaces.SqlWriterHelper.SurroundWithBracket(arr2), "ain2"),
                Predicate = SqlCondition.Equals(new SqlAliasableObject("ain1", Dalritor.Core.QueryBuilder.CoreConstants.UID_PROPERTY_NAME),
                    new SqlAliasableObject("ain2", Dalritor.Core.QueryBuilder.CoreConstants.UID_PROPERTY_NAME))
            };

            // The query is returned without brackets, and a constant second array is joined like
            // any other.
            return selectQuery;
        }
    }
}
