/*
 * Translates the hours part of a time-span function into SQL DATEPART with hour over the
 * translated first argument, reporting int as the result type.
 */
using Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions;
using Dalritor.Core.QueryBuilder.Data;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.DateTimeExpressions
{
    using System;

    using Core.QueryBuilder.Interfaces;


    using Utilities;

    [EntityFilterExpression(typeof(TimeSpanHoursFunction))]
    internal class TimeSpanHoursFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(
            Expression expression,
            CalculationFormatterContext context,
            ICalculationToSql calculationToSql,
            out bool isCorrect,
            out Type resultType,
            bool convertToString = false)
        {
            var func = expression as TimeSpanHoursFunction;

            resultType = typeof(int);

            // Only the first argument is used; if its translation fails, that failure and a null
            // result are passed straight back.
            var resultRes = calculationToSql.ExpressionToSql(func.Arguments[0], context, out isCorrect, out var oResType);
            if (!isCorrect) return null;

            // DATEPART with hour yields the hour component, 0 to 23, of the translated value.
            return new SqlDatePartFunction
                       {
                           SqlObject = resultRes,
                           DatePart = SqlDateParts.Hour
                       };
        }
    }
}
