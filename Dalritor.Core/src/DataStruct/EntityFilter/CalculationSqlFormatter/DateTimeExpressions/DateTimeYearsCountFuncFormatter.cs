/*
 * Builds a SQL date difference on the year part for a DateTimeYearsCountFunction and reports the
 * result as int. FromDate is translated first and ToDate second. The first failure returns null
 * with isCorrect false.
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
    [EntityFilterExpression(typeof(DateTimeYearsCountFunction))]
    internal class DateTimeYearsCountFuncFormatter: ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext retriever, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType,bool convertToString=false)
        {
            var dateTimeYearsCountFuncExpr = expression as DateTimeYearsCountFunction;
            resultType = typeof(int);
            // Expressions of another type yield isCorrect false and null. resultType is already
            // set so the out parameter is assigned here too.
            if (dateTimeYearsCountFuncExpr == null)
            {
                isCorrect = false; return null;
            }
            Type fromDateResultType;
            // Conversion order here is FromDate then ToDate, the reverse of the span formatter.
            // Only evaluation order differs; the operand positions below match it.
            var fromDateSql = calculationToSql.ExpressionToSql(dateTimeYearsCountFuncExpr.FromDate, retriever, out isCorrect, out fromDateResultType);
            if (!isCorrect) { return null; }

            Type toDateResultType;
            // ToDate is translated only if FromDate succeeded.
            var toDateSql = calculationToSql.ExpressionToSql(dateTimeYearsCountFuncExpr.ToDate, retriever, out isCorrect, out toDateResultType);
            if (!isCorrect) { return null; }

            // Here the from-date is SqlObject and the to-date is SecondDate, the same order as
            // the span formatter.
            return new SqlDateDiffFunction
            {
                SqlObject = fromDateSql,
                SecondDate = toDateSql,
                DatePart = SqlDateParts.Year
            };

        }
    }

}
