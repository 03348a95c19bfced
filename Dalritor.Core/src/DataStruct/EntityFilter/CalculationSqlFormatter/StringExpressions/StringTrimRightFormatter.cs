/*
 * Formats StringTrimRightFunction as a SqlTrimRightFunction built from a value and the symbol to
 * trim. Each of the two is formatted through calculationToSql and wrapped in brackets. Neither
 * argument is formatted with convertToString set. On success, resultType is whatever the symbol's
 * formatting reported.
 */
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using System;
using System.Linq.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.StringExpressions
{
    /// <summary>Форматтер для класса StringTrimRightFunction</summary>
    [EntityFilterExpression(typeof(StringTrimRightFunction))]
    public class StringTrimRightFormatter : ISqlCalculationFormatter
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
            var selector = expression as StringTrimRightFunction;
            // resultType starts null and is overwritten by each nested call in turn.
            resultType = null;

            AssertHelper.AssertNotNull(expression, "expression");

            if (selector == null)
            {
                isCorrect = false;
                return null;
            }

            // The value is formatted first; a failure returns null with isCorrect false from the
            // nested call.
            var property = calculationToSql.ExpressionToSql(selector.Expression, context, out isCorrect, out resultType);
            if (!isCorrect)
                return null;

            // The symbol is formatted second, and its reported type is the one left in resultType.
            var toTrim = calculationToSql.ExpressionToSql(selector.SymbolToTrim, context, out isCorrect, out resultType);
            if (!isCorrect)
                return null;

            // Both parts are bracketed, so compound expressions keep their grouping inside the
            // trim call.
            return new SqlTrimRightFunction
            {
                SqlObject = property.SurroundWithBracket(),
                SymbolToTrim = toTrim.SurroundWithBracket()
            };
        }
    }
}
