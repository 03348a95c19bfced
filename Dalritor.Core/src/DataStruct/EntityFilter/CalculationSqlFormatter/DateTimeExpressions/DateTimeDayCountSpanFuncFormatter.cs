/*
 * Builds SQL for a DateTimeDayCountSpanFunction: the date difference on SqlDateParts.D between
 * FromDate and ToDate, multiplied by the seconds in a day. The result type is reported as long.
 * ToDate is translated first and FromDate second, and a failure in either returns null.
 */
using System;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Schema;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.DateTimeExpressions
{
    [EntityFilterExpression(typeof(DateTimeDayCountSpanFunction))]
    internal class DateTimeDayCountSpanFuncFormatter: ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext retriever, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType,bool convertToString=false)
        {
            var dateTimeDayCountSpanFuncExpr = expression as DateTimeDayCountSpanFunction;
            resultType = typeof(long);
            if (dateTimeDayCountSpanFuncExpr == null)
            {
                isCorrect = false; return null;
            }
            Type toDateResultType;
            // Conversion order is ToDate, then FromDate. The operand positions in the difference
            // below do not follow this order.
            var toDateSql = calculationToSql.ExpressionToSql(dateTimeDayCountSpanFuncExpr.ToDate, retriever, out isCorrect, out toDateResultType);
            if (!isCorrect) { return null; }

            Type fromDateResultType;
            var fromDateSql = calculationToSql.ExpressionToSql(dateTimeDayCountSpanFuncExpr.FromDate, retriever, out isCorrect, out fromDateResultType);
            if (!isCorrect) { return null; }

            // 86400 is 24 × 60 × 60, the number of seconds in one day.
            var numOfsecondsInDay = new SqlConstant(86400);
            // The result is the day difference times 86400. A difference of 2 gives 172800, which
            // is why the result type is long rather than int. FromDate goes in SqlObject and
            // ToDate in SecondDate.
            return new SqlOperation()
            {
                OperandA = new SqlDateDiffFunction
                {
                    SqlObject = fromDateSql,
                    SecondDate = toDateSql,
                    DatePart = SqlDateParts.D
                },
                OperandB = numOfsecondsInDay,
                Operator = SqlOperator.Mutiply
            };

        }
    }
}
