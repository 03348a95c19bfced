/*
 * Translates a DateTimeLastDateOfYearFunction into SqlDateFirstLastFunction over its DateTime
 * operand, with IsFirst false and the year date part, and reports DateTime.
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
    [EntityFilterExpression(typeof(DateTimeLastDateOfYearFunction))]
    internal class DateTimeLastDateOfYearFuncFormatter: ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext retriever, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType,bool convertToString=false)
        {
            var dateTimeLastDateOfYearFuncExpr = expression as DateTimeLastDateOfYearFunction;
            resultType = typeof(DateTime);
            // Other expression types are refused with isCorrect false. resultType is assigned
            // first so every path satisfies the out parameter.
            if (dateTimeLastDateOfYearFuncExpr == null)
            {
                isCorrect = false; return null;
            }
            Type dateTimeResultType;
            // The DateTime operand is translated through the shared ICalculationToSql. A failure
            // returns null.
            var dateTimeSql = calculationToSql.ExpressionToSql(dateTimeLastDateOfYearFuncExpr.DateTime, retriever, out isCorrect, out dateTimeResultType);
            if (!isCorrect) { return null; }
            // IsFirst false with SqlDateParts.Year selects the end-of-year variant of
            // SqlDateFirstLastFunction.
            return new SqlDateFirstLastFunction
            {
                SqlObject = dateTimeSql,
                IsFirst = false,
                DatePart = SqlDateParts.Year
            };

        }
    }

}
