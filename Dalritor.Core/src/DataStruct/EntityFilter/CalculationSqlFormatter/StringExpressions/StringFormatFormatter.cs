/*
 * Formats StringFormatFunction as a SqlFormatFunction whose value and format pattern are each
 * formatted through calculationToSql and wrapped in brackets. Only the format argument is
 * formatted with convertToString set. A failure in either step returns null with isCorrect false.
 */
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using System;
using System.Linq.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.StringExpressions
{
    /// <summary>Форматтер для класса StringFormatFunction</summary>
    [EntityFilterExpression(typeof(StringFormatFunction))]
    class StringFormatFormatter : ISqlCalculationFormatter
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
            var selector = expression as StringFormatFunction;
            // resultType stays null until success; the nested calls overwrite it and the final
            // string type is set only at the end.
            resultType = null;

            AssertHelper.AssertNotNull(expression, "expression");

            if (selector == null)
            {
                isCorrect = false;
                return null;
            }
            
            // The value is formatted first, in its own type, with convertToString left false.
            var property = calculationToSql.ExpressionToSql(selector.Expression, context, out isCorrect, out resultType);
            if (!isCorrect)
                return null;
            
            // The format pattern is formatted with convertToString set to true.
            var format = calculationToSql.ExpressionToSql(selector.Format, context, out isCorrect, out resultType, true);
            if (!isCorrect)
                return null;

            // The result is a string whatever types the nested calls reported.
            resultType = typeof(string);
            return new SqlFormatFunction
            {
                SqlObject = property.SurroundWithBracket(),
                Format = format.SurroundWithBracket()
            };
        }
    }
}
