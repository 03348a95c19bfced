/*
 * Maps a DateTimeYearFunction onto SqlYearFunction applied to its first argument, and reports the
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
    [EntityFilterExpression(typeof(DateTimeYearFunction))]
    internal class DateTimeYearFormatter: ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType,bool convertToString=false)
        {
            var dateFuncExpr = expression as DateTimeYearFunction;
            resultType = typeof(int);

            Type yearResultType;
            // Only Arguments[0] is translated. A failure returns null with the isCorrect set by
            // the callee.
            var valueSql = calculationToSql.ExpressionToSql(dateFuncExpr.Arguments[0], context, out isCorrect,out yearResultType);
            if (!isCorrect) { return null; }

            // The argument goes into SqlYearFunction unbracketed, like the day and month
            // formatters.
            return new SqlYearFunction { SqlObject = valueSql };
        }
    }
}
