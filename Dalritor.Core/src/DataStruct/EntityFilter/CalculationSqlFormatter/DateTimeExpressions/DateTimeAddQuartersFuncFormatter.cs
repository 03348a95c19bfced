/*
 * Turns an add-quarters filter expression into an SQL date-add over the month part, converting
 * quarters to months by multiplying by 3 before translation. Both the interval and the default
 * interval pass through a MultyMulExpression with the constant 3, then the interval, the start
 * date and the default are translated in that order, stopping at the first failure with a null
 * statement and isCorrect false.
 */
using System.Linq.Expressions;


using Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.DateTimeExpressions
{
    [EntityFilterExpression(typeof(DateTimeAddQuartersFunction))]
    class DateTimeAddQuartersFuncFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext retriever, ICalculationToSql calculationToSql, out bool isCorrect, out System.Type resultType, bool convertToString = false)
        {
            var sqlExpr = expression as DateTimeAddQuartersFunction;
            resultType = typeof(System.DateTime);
            if (sqlExpr == null)
            {
                isCorrect = false;
                return null;
            }
            System.Type itemType;

            // The product is built as a filter expression so the shared translator renders the
            // multiplication; an interval of 2 quarters becomes 2 * 3 = 6 months.
            var multyExpr = new MultyMulExpression(new Expression[] { sqlExpr.Interval, Expression.Constant(3) });

            var interval = calculationToSql.ExpressionToSql(multyExpr, retriever, out isCorrect, out itemType);
            if (!isCorrect)
                return null;
            var SqlObj = calculationToSql.ExpressionToSql(sqlExpr.FromDate, retriever, out isCorrect, out itemType);
            if (!isCorrect)
                return null;
            // The default interval gets the same multiplication, so a default of 1 becomes 3
            // months.
            var defInterval = calculationToSql.ExpressionToSql(new MultyMulExpression(new Expression[] { sqlExpr.DefaultInterval, Expression.Constant(3) }), retriever, out isCorrect, out itemType);
            if (!isCorrect)
                return null;
            // A NULL product falls back to the default interval, scaled the same way, so the default
            // is also taken as a number of quarters.
            return new SqlDateAddFunction
            {
                SqlObject = SqlObj,
                Duration = new SqlIsNullFunction(interval.SurroundWithBracket(), defInterval.SurroundWithBracket()),
                DatePart = SqlDateParts.Month
            };
        }
    }
}
