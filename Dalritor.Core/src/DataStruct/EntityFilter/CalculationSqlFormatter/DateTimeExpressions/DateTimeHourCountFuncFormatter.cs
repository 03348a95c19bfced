/*
 * Turns a DateTimeHourCountFunction into a SQL date difference over its two arguments using date
 * part SqlDateParts.Hh, and reports the result as long. The arguments are translated in order. A
 * failure in either one returns null with isCorrect false.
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
    [EntityFilterExpression(typeof(DateTimeHourCountFunction))]
    internal class DateTimeHourCountFuncFormatter: ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext retriever, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType,bool convertToString=false)
        {
            var dateTimeHourCountFuncExpr = expression as DateTimeHourCountFunction;
            resultType = typeof(long);
            // A non-matching expression type is rejected. resultType was assigned first so the out
            // parameter holds a value on this path too.
            if (dateTimeHourCountFuncExpr == null)
            {
                isCorrect = false; return null;
            }
            Type firstDateResultType;
            var firstDateSql = calculationToSql.ExpressionToSql(dateTimeHourCountFuncExpr.Arguments[0], retriever, out isCorrect, out firstDateResultType);
            if (!isCorrect) { return null; }

            Type secondDateResultType;
            // Arguments[1] is translated only after Arguments[0] has succeeded.
            var secondDateSql = calculationToSql.ExpressionToSql(dateTimeHourCountFuncExpr.Arguments[1], retriever, out isCorrect, out secondDateResultType);
            if (!isCorrect) { return null; }
            // Arguments[0] is SqlObject and Arguments[1] is SecondDate, the same placement as the
            // day-count formatter. Only the date part differs.
            return new SqlDateDiffFunction
            {
                SqlObject = firstDateSql,
                SecondDate = secondDateSql,
                DatePart = SqlDateParts.Hh
            };

        }
    }

}
