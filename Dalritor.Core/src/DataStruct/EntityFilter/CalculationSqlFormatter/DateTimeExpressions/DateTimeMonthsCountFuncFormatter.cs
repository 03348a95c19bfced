/*
 * Turns a DateTimeMonthsCountFunction filter expression into an SQL difference in months. Both
 * date operands go through the shared ICalculationToSql translator, and the two results become a
 * SqlDateDiffFunction with SqlDateParts.Month. A mismatched expression, or a failed operand
 * translation, returns null with isCorrect false.
 */
using System;
using System.Linq.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.DateTimeExpressions
{
    /// <summary>
    /// Класс для представления разницы в месяцах между датами в SQLita.
    /// </summary>
    [EntityFilterExpression(typeof(DateTimeMonthsCountFunction))]
    class DateTimeMonthsCountFuncFormatter : ISqlCalculationFormatter
    {
        /// <summary>
        /// Форматирование разницы в месяцах между датами в объекты SQLita.
        /// </summary>
        public SqlStatement Format(Expression expression, CalculationFormatterContext retriever, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            var expr = expression as DateTimeMonthsCountFunction;
            // The result type is set to int before any check, so callers get it even when
            // formatting fails.
            resultType = typeof(int);
            if (expr == null)
            {
                isCorrect = false;
                return null;
            }
            Type temp;
            // FromDate becomes SqlObject and ToDate becomes SecondDate, so swapping these two
            // calls would reverse the operands of the difference. The operand types written to
            // temp are discarded.
            SqlStatement firstDate = calculationToSql.ExpressionToSql(expr.FromDate, retriever, out isCorrect, out temp);
            if (!isCorrect)
            {
                return null;
            }
            SqlStatement secondDate = calculationToSql.ExpressionToSql(expr.ToDate, retriever, out isCorrect, out temp);
            if (!isCorrect)
            {
                return null;
            }
            return new SqlDateDiffFunction
            {
                SqlObject = firstDate,
                SecondDate = secondDate,
                DatePart = SqlDateParts.Month
            };
        }
    }
}
