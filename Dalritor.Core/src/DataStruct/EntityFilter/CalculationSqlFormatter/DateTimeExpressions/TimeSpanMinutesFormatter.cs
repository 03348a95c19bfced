/*
 * Translates the minutes part of a time-span function into SQL DATEPART with minute over the
 * translated first argument, reporting int as the result type.
 */
using Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions;
using Dalritor.Core.QueryBuilder.Data;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.DateTimeExpressions
{
    using System;

    using Core.QueryBuilder.Interfaces;


    using Utilities;

    [EntityFilterExpression(typeof(TimeSpanMinutesFunction))]
    internal class TimeSpanMinutesFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(
            Expression expression,
            CalculationFormatterContext context,
            ICalculationToSql calculationToSql,
            out bool isCorrect,
            out Type resultType,
            bool convertToString = false)
        {
            var func = expression as TimeSpanMinutesFunction;
            resultType = typeof(int);
            // Only the first argument is used; if its translation fails, that failure and a null
            // result are passed straight back.
            var resultRes = calculationToSql.ExpressionToSql(func.Arguments[0], context, out isCorrect, out var oResType);
            if (!isCorrect) return null;

            // DATEPART with minute yields the minute component, 0 to 59, not the total minutes.
            return new SqlDatePartFunction
                       {
                           SqlObject = resultRes,
                           DatePart = SqlDateParts.Minute
                       };
        }
    }
}
