/*
 * Converts a DateTimeDateFunction into a SQL convert of its first argument to SqlDataTypes.Date,
 * and reports the result as DateTime.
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
    [EntityFilterExpression(typeof(DateTimeDateFunction))]
    internal class DateTimeDateFormatter: ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType,bool convertToString=false)
        {
            var dateFuncExpr = expression as DateTimeDateFunction;
            resultType = typeof(DateTime);

            Type yearResultType;
            // Only Arguments[0] is translated. The type reported back for it does not change
            // resultType, which stays DateTime.
            var valueSql = calculationToSql.ExpressionToSql(dateFuncExpr.Arguments[0], context, out isCorrect,out yearResultType);
            if (!isCorrect) { return null; }

            // The argument is passed through SurroundWithBracket so that it enters the convert as
            // a single operand.
            return new SqlConvertFunction() { SqlObject = valueSql.SurroundWithBracket(), Type = SqlDataTypes.Date };
        }
    }
}
