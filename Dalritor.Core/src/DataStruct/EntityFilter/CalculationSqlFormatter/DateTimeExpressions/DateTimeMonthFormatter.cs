/*
 * Maps a DateTimeMonthFunction onto SqlMonthFunction applied to its first argument, and reports
 * the result as int.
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
    [EntityFilterExpression(typeof(DateTimeMonthFunction))]
    internal class DateTimeMonthFormatter: ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType,bool convertToString=false)
        {
            var dateFuncExpr = expression as DateTimeMonthFunction;
            resultType = typeof(int);

            Type monthResultType;
            // Only Arguments[0] is translated. The type it reports does not change resultType.
            var valueSql = calculationToSql.ExpressionToSql(dateFuncExpr.Arguments[0], context, out isCorrect,out monthResultType);
            if (!isCorrect) { return null; }

            // The translated argument is passed to SqlMonthFunction as is, without
            // SurroundWithBracket.
            return new SqlMonthFunction { SqlObject = valueSql };
        }
    }
}
