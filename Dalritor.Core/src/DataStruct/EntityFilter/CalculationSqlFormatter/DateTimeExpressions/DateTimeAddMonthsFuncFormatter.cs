/*
 * Turns an add-months filter expression into an SQL date-add over the month part. The interval,
 * the start date and the default interval are translated in that order through the shared
 * ICalculationToSql, and the first one that fails ends the call with a null statement and
 * isCorrect false.
 */
using System.Linq.Expressions;

using Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.DateTimeExpressions
{
    [EntityFilterExpression(typeof(DateTimeAddMonthsFunction))]
    class DateTimeAddMonthsFuncFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext retriever, ICalculationToSql calculationToSql, out bool isCorrect, out System.Type resultType, bool convertToString = false)
        {
            var sqlExpr = expression as DateTimeAddMonthsFunction;
            // Assigned before the type check, so the out parameter holds DateTime even when the
            // expression is not an add-months function.
            resultType = typeof(System.DateTime);
            if (sqlExpr == null)
            {
                isCorrect = false;
                return null;
            }
            System.Type itemType;
            // itemType receives each operand's type but is not used, since the result is always
            // reported as DateTime.
            var interval = calculationToSql.ExpressionToSql(sqlExpr.Interval, retriever, out isCorrect, out itemType);
            if (!isCorrect)
                return null;
            var SqlObj = calculationToSql.ExpressionToSql(sqlExpr.FromDate, retriever, out isCorrect, out itemType);
            if (!isCorrect)
                return null;
            var defInterval = calculationToSql.ExpressionToSql((sqlExpr.DefaultInterval), retriever, out isCorrect, out itemType);
            if (!isCorrect)
                return null;
            // The is-null wrapper takes the default interval when the interval is NULL: interval
            // NULL with default 2 moves the date forward 2 months.
            return new SqlDateAddFunction
            {
                SqlObject = SqlObj,
                Duration = new SqlIsNullFunction(interval.SurroundWithBracket(), defInterval.SurroundWithBracket()),
                DatePart = SqlDateParts.Month
            };
        }
    }
}
