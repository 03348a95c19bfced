/*
 * Translates a sign function node into a SqlSignFunction over its single argument, which goes
 * through the shared converter without string conversion.
 */
using System;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.Common;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.QueryBuilder.Data;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.MathExpressions
{
    [EntityFilterExpression(typeof(MathSignFunction))]
    class MathSignFuncFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            var function = expression as MathSignFunction;
            SqlStatement sqlStatement = calculationToSql.ExpressionToSql(function.Arguments[0], context, out isCorrect, out resultType, false);
            // On failure isCorrect stays false as the converter set it, and null is returned;
            // otherwise resultType remains the argument's type.
            if (!isCorrect)
                return null;
            return new SqlSignFunction() { SqlObject = sqlStatement };
        }
    }
}
