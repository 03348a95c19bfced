/*
 * Translates a two-argument maximum function node into a SqlMaxFunction by passing both arguments
 * in order through the shared converter; either failure returns null.
 */
using System;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.Common;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.QueryBuilder.Data;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.MathExpressions
{
    [EntityFilterExpression(typeof(MathMaxFunction))]
    class MathMaxFuncFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression,CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            var function = expression as MathMaxFunction;
            SqlStatement sqlStatement = calculationToSql.ExpressionToSql(function.Arguments[0], context,out isCorrect, out resultType, false);
            if (!isCorrect)
                return null;
            // This call reuses resultType and isCorrect, so the reported type is the second
            // argument's. For example, int and double arguments report double, and the failure
            // flag reflects this call.
            SqlStatement sqlStatement1 = calculationToSql.ExpressionToSql(function.Arguments[1], context,out isCorrect, out resultType, false);
            if (!isCorrect)
                return null;
            return new SqlMaxFunction() { SqlObject = sqlStatement, SecondObject = sqlStatement1 };
        }
    }
}
