/*
 * Produces a SQL date difference in seconds for a DateTimeDifferenceFunction and reports it as
 * long. ToDate and then FromDate are translated through the shared ICalculationToSql. The first
 * failure stops the method with null and isCorrect false.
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
    [EntityFilterExpression(typeof(DateTimeDifferenceFunction))]
    internal class DateTimeDifferenceFuncFormatter: ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext retriever, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType,bool convertToString=false)
        {
            var dateTimeDifferenceFuncExpr = expression as DateTimeDifferenceFunction;
            resultType = typeof(long);
            // A wrong expression type returns null with isCorrect false. resultType is already
            // assigned for the caller.
            if (dateTimeDifferenceFuncExpr == null)
            {
                isCorrect = false; return null;
            }
            Type toDateResultType;
            var toDateSql = calculationToSql.ExpressionToSql(dateTimeDifferenceFuncExpr.ToDate, retriever, out isCorrect, out toDateResultType);
            if (!isCorrect) { return null; }

            Type fromDateResultType;
            var fromDateSql = calculationToSql.ExpressionToSql(dateTimeDifferenceFuncExpr.FromDate, retriever, out isCorrect, out fromDateResultType);
            if (!isCorrect) { return null; }

            // Unlike the span formatters, ToDate is placed in SqlObject and FromDate in
            // SecondDate. Reversing them reverses the operands of the difference.
            // SqlDateParts.Second selects the unit.
            return new SqlDateDiffFunction
            {
                SqlObject = toDateSql,
                SecondDate = fromDateSql,
                DatePart = SqlDateParts.Second
            };

        }
    }


}
