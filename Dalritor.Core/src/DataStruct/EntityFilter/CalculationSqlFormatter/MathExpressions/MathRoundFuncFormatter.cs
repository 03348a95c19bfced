/*
 * Translates a rounding function node into a SQL ROUND over its single argument with a fixed
 * precision, passing the argument's result type out unchanged.
 */
using System;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.Common;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.QueryBuilder.Data;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.MathExpressions
{
    [EntityFilterExpression(typeof(MathRoundFunction))]
    class MathRoundFuncFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression,CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            var function = expression as MathRoundFunction;
            SqlStatement sqlStatement = calculationToSql.ExpressionToSql(function.Arguments[0], context,out isCorrect, out resultType, false);
            if (!isCorrect)
                return null;
            // Precision 0 rounds to a whole number, so 2.6 becomes 3, while the reported type
            // stays that of the argument.
            return new SqlRoundFunction() { SqlObject = sqlStatement, Precision = new SqlConstant(0) };
        }
    }
}
