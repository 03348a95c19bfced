/*
 * Maps a TimeSpanDaysFunction onto SqlDayFunction applied to its first argument, and reports the
 * result as int.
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
    [EntityFilterExpression(typeof(TimeSpanDaysFunction))]
    internal class TimeSpanDaysFormatter: ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType,bool convertToString=false)
        {
            var dateFuncExpr = expression as TimeSpanDaysFunction;
            resultType = typeof(int);

            Type timespanResultType;
            // Only Arguments[0] is translated. A failure returns null with the callee's isCorrect.
            var valueSql = calculationToSql.ExpressionToSql(dateFuncExpr.Arguments[0], context, out isCorrect,out timespanResultType);
            if (!isCorrect) { return null; }

            // The same SqlDayFunction node as DateTimeDayFormatter is emitted, so both expression
            // types render identically for the same operand.
            return new SqlDayFunction { SqlObject = valueSql };
        }
    }
}
