/*
 * Turns an add-workdays filter expression into a work-days add statement over the translated start
 * date and day count. The start date is translated before the day count, and either failure
 * returns null with isCorrect false; the day count gets no is-null fallback.
 */
using System.Linq.Expressions;

using Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.DateTimeExpressions
{
    [EntityFilterExpression(typeof(DateTimeAddWorkdaysFunction))]
    class DateTimeAddWorkDaysFuncFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out System.Type resultType, bool convertToString = false)
        {
            var sqlExpr = expression as DateTimeAddWorkdaysFunction;
            // Assigned before the type check so the out parameter is set on the failing return
            // path as well.
            resultType = typeof(System.DateTime);
            if(sqlExpr == null)
            {
                isCorrect = false;
                return null;
            }
            System.Type itemType;
            var fromDate = calculationToSql.ExpressionToSql(sqlExpr.FromDate, context, out isCorrect, out itemType);
            if (!isCorrect)
                return null;
            var days = calculationToSql.ExpressionToSql(sqlExpr.Days, context, out isCorrect, out itemType);
            if (!isCorrect)
                return null;
            // The translated day count is passed as the duration exactly as produced, with no
            // default and no scaling.
            return new SqlWorkDaysAddFunction
            {
                SqlObject = fromDate,
                Duration = days
            };
        }
    }
}
