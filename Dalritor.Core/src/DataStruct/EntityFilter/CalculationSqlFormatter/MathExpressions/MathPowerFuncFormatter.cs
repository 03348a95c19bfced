/*
 * Turns a power function into a SQL power call: the base and the exponent are each translated
 * through the shared calculation-to-SQL translator, and the two results become the object and the
 * power of a SqlPowerFunction. If either translation fails, isCorrect stays false and null is
 * returned.
 */
using System;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.Common;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.QueryBuilder.Data;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.MathExpressions
{
    [EntityFilterExpression(typeof(MathPowerFunction))]
    class MathPowerFuncFormatter : ISqlCalculationFormatter
    {
        /// <summary>
        /// The first argument is the base and the second is the exponent. resultType is the
        /// base's type.
        /// </summary>
        public SqlStatement Format(Expression expression,CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            var function = expression as MathPowerFunction;
            // False is passed, so the base is not asked for in string-ready form, and the base's
            // isCorrect and resultType are passed straight back to the caller.
            SqlStatement sqlStatement = calculationToSql.ExpressionToSql(function.Arguments[0], context,out isCorrect, out resultType, false);
            if (!isCorrect)
                return null;
            SqlStatement sqlStatement1 = calculationToSql.ExpressionToSql(function.Arguments[1], context,out isCorrect, out Type exponentType, false);
            if (!isCorrect)
                return null;
            return new SqlPowerFunction() { SqlObject = sqlStatement, Power = sqlStatement1 };
        }
    }
}
