/*
 * Translates a DateTimeLastDateOfQuarterFunction into SqlDateFirstLastFunction over its DateTime
 * operand, with IsFirst false and the quarter date part, and reports DateTime.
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
    [EntityFilterExpression(typeof(DateTimeLastDateOfQuarterFunction))]
    internal class DateTimeLastDateOfQuarterFuncFormatter: ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext retriever, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType,bool convertToString=false)
        {
            var dateTimeLastDateOfQuarterFuncExpr = expression as DateTimeLastDateOfQuarterFunction;
            resultType = typeof(DateTime);
            // Other expression types are refused with isCorrect false. resultType has already been
            // given a value for this path.
            if (dateTimeLastDateOfQuarterFuncExpr == null)
            {
                isCorrect = false; return null;
            }
            Type dateTimeResultType;
            // Only the DateTime operand is translated. If it fails, null is returned with the
            // callee's isCorrect.
            var dateTimeSql = calculationToSql.ExpressionToSql(dateTimeLastDateOfQuarterFuncExpr.DateTime, retriever, out isCorrect, out dateTimeResultType);
            if (!isCorrect) { return null; }
            // IsFirst false together with SqlDateParts.Quarter picks the last-date-of-quarter
            // variant of SqlDateFirstLastFunction.
            return new SqlDateFirstLastFunction
            {
                SqlObject = dateTimeSql,
                IsFirst = false,
                DatePart = SqlDateParts.Quarter
            };

        }
    }
}
