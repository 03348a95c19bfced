/*
 * Turns an add-days filter expression into an SQL date-add over the day part. The interval, the
 * start date and the default interval are translated in that order through the shared
 * ICalculationToSql, and the first failure ends the call with a null statement and isCorrect
 * false.
 */
using System.Linq.Expressions;

using Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.DateTimeExpressions
{
    [EntityFilterExpression(typeof(DateTimeAddDaysFunction))]
    class DateTimeAddDaysFuncFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext retriever, ICalculationToSql calculationToSql, out bool isCorrect, out System.Type resultType, bool convertToString = false)
        {
            var sqlExpr = expression as DateTimeAddDaysFunction;
            // The result type is set before the type check so the out parameter holds DateTime on
            // every return path, including the failed one.
            resultType = typeof(System.DateTime);
            if (sqlExpr == null)
            {
                isCorrect = false;
                return null;
            }
            System.Type itemType;
            // Each translation overwrites isCorrect, so a false value left here is what the caller
            // sees; itemType is filled but never read.
            var interval = calculationToSql.ExpressionToSql(sqlExpr.Interval, retriever, out isCorrect, out itemType);
            if (!isCorrect)
                return null;
            var SqlObj = calculationToSql.ExpressionToSql(sqlExpr.FromDate, retriever, out isCorrect, out itemType);
            if (!isCorrect)
                return null;
            var defInterval = calculationToSql.ExpressionToSql((sqlExpr.DefaultInterval), retriever, out isCorrect, out itemType);
            if (!isCorrect)
                return null;
            // A NULL interval falls back to the default interval through the is-null wrapper, so
            // interval NULL with default 5 adds 5 days.
            return new SqlDateAddFunction
            {
                SqlObject = SqlObj,
                Duration = new SqlIsNullFunction(interval.SurroundWithBracket(), defInterval.SurroundWithBracket()),
                DatePart = SqlDateParts.Day
            };
        }
    }
}
