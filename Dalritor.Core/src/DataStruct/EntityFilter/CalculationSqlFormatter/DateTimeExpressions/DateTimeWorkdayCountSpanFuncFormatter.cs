/*
 * Turns a workday-count-span filter expression into a work-days difference between its first two
 * arguments multiplied by the number of seconds in a day, reporting the result as long. The first
 * argument is translated before the second, and either failure returns null with isCorrect false.
 */
using System.Linq.Expressions;

using Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.DateTimeExpressions
{
    [EntityFilterExpression(typeof(DateTimeWorkdayCountSpanFunction))]
    class DateTimeWorkdayCountSpanFuncFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out System.Type resultType, bool convertToString = false)
        {
            var sqlExpr = expression as DateTimeWorkdayCountSpanFunction;
            // Reported as long rather than int because the day count is scaled to seconds, which
            // grows 86400 times faster.
            resultType = typeof(long);
            if(sqlExpr == null)
            {
                isCorrect = false;
                return null;
            }
            System.Type itemType;
            var firstDate = calculationToSql.ExpressionToSql(sqlExpr.Arguments[0], context, out isCorrect, out itemType);
            if (!isCorrect)
                return null;
            var secondDate = calculationToSql.ExpressionToSql(sqlExpr.Arguments[1], context, out isCorrect, out itemType);
            if (!isCorrect)
                return null;
            // The multiplier is 24 * 60 * 60 = 86400 seconds per day, so a difference of 3
            // workdays yields 259200.
            return new SqlOperation
            {
                OperandA = new SqlWorkDaysDiffFunction
                {
                    SqlObject = firstDate,
                    SecondDate = secondDate
                },
                OperandB = new SqlConstant(24 * 60 * 60),
                Operator = SqlOperator.Mutiply
            };
        }
    }
}
