/*
 * Builds SQL for a DateTimeYearsCountSpanFunction: the year-part date difference between FromDate
 * and ToDate, multiplied by the seconds in a 365-day year. The result type is reported as int.
 * ToDate is translated before FromDate, and a failure in either returns null.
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
    [EntityFilterExpression(typeof(DateTimeYearsCountSpanFunction))]
    internal class DateTimeYearsCountSpanFuncFormatter: ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext retriever, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType,bool convertToString=false)
        {
            var dateTimeYearsCountSpanFuncExpr = expression as DateTimeYearsCountSpanFunction;
            resultType = typeof(int);
            if (dateTimeYearsCountSpanFuncExpr == null)
            {
                isCorrect = false; return null;
            }
            Type toDateResultType;
            // ToDate is converted first, then FromDate. The placement in the difference is
            // FromDate in SqlObject and ToDate in SecondDate.
            var toDateSql = calculationToSql.ExpressionToSql(dateTimeYearsCountSpanFuncExpr.ToDate, retriever, out isCorrect, out toDateResultType);
            if (!isCorrect) { return null; }

            Type fromDateResultType;
            var fromDateSql = calculationToSql.ExpressionToSql(dateTimeYearsCountSpanFuncExpr.FromDate, retriever, out isCorrect, out fromDateResultType);
            if (!isCorrect) { return null; }

            // 31536000 is 365 × 86400, the seconds in a 365-day year.
            var numOfSecondsInYear = new SqlConstant(31536000);
            // The result is the year difference times 31536000. A difference of 3 gives 94608000.
            return new SqlOperation()
            {
                OperandA = new SqlDateDiffFunction
                {
                    SqlObject = fromDateSql,
                    SecondDate = toDateSql,
                    DatePart = SqlDateParts.Year
                },
                OperandB = numOfSecondsInYear,
                Operator = SqlOperator.Mutiply
            };

        }
    }

}
