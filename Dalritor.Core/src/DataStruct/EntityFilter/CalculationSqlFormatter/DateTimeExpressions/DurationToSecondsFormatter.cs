/*
 * Handles DurationToSecondsExpression by translating its Duration operand and returning that SQL
 * unchanged, reported as long.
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
    [EntityFilterExpression(typeof(DurationToSecondsExpression))]
    internal class DurationToSecondsFormatter: ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType,bool convertToString=false)
        {
            var durationExpr = expression as DurationToSecondsExpression;

            // resultType is fixed at long whatever type the Duration operand reports.
            resultType = typeof(long);

            Type durationResultType;
            var sqlDuration = calculationToSql.ExpressionToSql(durationExpr.Duration, context, out isCorrect,out durationResultType);
            if (!isCorrect) { return null; }

            // No scaling or wrapping is applied, so the emitted SQL is exactly the Duration
            // operand's translation.
            return sqlDuration;
        }
    }
}
