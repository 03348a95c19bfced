/*
 * Translates a DateTimeFirstDateOfQuarterFunction into SqlDateFirstLastFunction over its DateTime
 * operand, with IsFirst true and the quarter date part, and reports DateTime.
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
    [EntityFilterExpression(typeof(DateTimeFirstDateOfQuarterFunction))]
    internal class DateTimeFirstDateOfQuarterFuncFormatter: ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext retriever, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType,bool convertToString=false)
        {
            var dateTimeFirstDateOfQuarterFuncExpr = expression as DateTimeFirstDateOfQuarterFunction;
            resultType = typeof(DateTime);
            // Other expression types are refused with isCorrect false. resultType is assigned
            // first so this return path satisfies the out parameter.
            if (dateTimeFirstDateOfQuarterFuncExpr == null)
            {
                isCorrect = false; return null;
            }
            Type dateTimeResultType;
            // Only the DateTime operand is translated. If it fails, null is returned with the
            // callee's isCorrect.
            var dateTimeSql = calculationToSql.ExpressionToSql(dateTimeFirstDateOfQuarterFuncExpr.DateTime, retriever, out isCorrect, out dateTimeResultType);
            if (!isCorrect) { return null; }
            // IsFirst true with SqlDateParts.Quarter picks the start-of-quarter variant. Setting
            // IsFirst false gives the last-date-of-quarter form.
            return new SqlDateFirstLastFunction
            {
                SqlObject = dateTimeSql,
                IsFirst = true,
                DatePart = SqlDateParts.Quarter
            };

        }
    }
}
