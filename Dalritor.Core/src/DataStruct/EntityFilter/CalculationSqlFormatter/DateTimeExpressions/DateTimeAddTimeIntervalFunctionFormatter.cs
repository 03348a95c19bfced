/*
 * Turns an add-time-interval filter expression into an SQL date-add over seconds. The interval is
 * translated before the start date, either failure returns null with isCorrect false, and a NULL
 * interval is replaced by 0, so the start date comes back unshifted.
 */
using System.Linq.Expressions;

using Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.DateTimeExpressions
{
    [EntityFilterExpression(typeof(DateTimeAddTimeIntervalFunction))]
    class DateTimeAddTimeIntervalFunctionFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out System.Type resultType, bool convertToString = false)
        {
            DateTimeAddTimeIntervalFunction sqlExpr = expression as DateTimeAddTimeIntervalFunction;
            resultType = typeof(System.DateTime);
            if (sqlExpr == null)
            {
                isCorrect = false;
                return null;
            }
            System.Type itemType;
            // The interval is taken as a count of seconds, since it is added with the second date
            // part below.
            var interval = calculationToSql.ExpressionToSql(sqlExpr.TimeInterval, context, out isCorrect, out itemType);
            if (!isCorrect)
                return null;
            var SqlObj = calculationToSql.ExpressionToSql(sqlExpr.FromDate, context, out isCorrect, out itemType);
            if (!isCorrect)
                return null;
            // Unlike the day and month formatters there is no default operand; an interval of 90
            // adds one minute and thirty seconds, while NULL adds 0.
            return new SqlDateAddFunction
            {
                SqlObject = SqlObj,
                Duration = new SqlIsNullFunction(interval.SurroundWithBracket(), new SqlConstant(0)),
                DatePart = SqlDateParts.Second
            };
        }
    }
}
