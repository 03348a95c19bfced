/*
 * Turns a workday-count filter expression into a work-days difference between its first two
 * arguments and reports the result as int. The first argument is translated before the second, and
 * either failure returns null with isCorrect false.
 */
using System.Linq.Expressions;

using Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.DateTimeExpressions
{
    [EntityFilterExpression(typeof(DateTimeWorkdayCountFunction))]
    class DateTimeWorkdayCountFuncFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out System.Type resultType, bool convertToString = false)
        {
            var sqlExpr = expression as DateTimeWorkdayCountFunction;
            // Assigned before the type check so the out parameter holds int on every return path.
            resultType = typeof(int);
            if(sqlExpr == null)
            {
                isCorrect = false;
                return null;
            }
            System.Type itemType;
            // Arguments is indexed directly, so the expression is expected to carry at least two
            // arguments, with the first becoming SqlObject and the second SecondDate.
            var firstDate = calculationToSql.ExpressionToSql(sqlExpr.Arguments[0], context, out isCorrect, out itemType);
            if (!isCorrect)
                return null;
            var secondDate = calculationToSql.ExpressionToSql(sqlExpr.Arguments[1], context, out isCorrect, out itemType);
            if (!isCorrect)
                return null;
            return new SqlWorkDaysDiffFunction
            {
                SqlObject = firstDate,
                SecondDate = secondDate
            };
        }
    }
}
