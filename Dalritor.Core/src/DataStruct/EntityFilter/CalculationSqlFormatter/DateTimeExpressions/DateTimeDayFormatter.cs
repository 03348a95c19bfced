/*
 * Maps a DateTimeDayFunction onto SqlDayFunction applied to its first argument, and reports the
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
    [EntityFilterExpression(typeof(DateTimeDayFunction))]
    internal class DateTimeDayFormatter: ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType,bool convertToString=false)
        {
            var dateFuncExpr = expression as DateTimeDayFunction;
            resultType = typeof(int);

            Type dayResultType;
            // Only Arguments[0] is translated. A failure there returns null with the isCorrect
            // value set by the callee.
            var valueSql = calculationToSql.ExpressionToSql(dateFuncExpr.Arguments[0], context, out isCorrect,out dayResultType);
            if (!isCorrect) { return null; }

            // The argument is handed to SqlDayFunction without bracketing.
            return new SqlDayFunction { SqlObject = valueSql };
        }
    }
}
