/*
 * Translates an upper-case call into a bracketed upper function over the first argument, which is
 * requested with string conversion.
 */
using System;
using System.Linq.Expressions;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.StringExpressions
{
    [EntityFilterExpression(typeof (StringToUpperFunction))]
    internal class StringToUpperFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            var calcFunc = expression as  StringToUpperFunction;
            resultType = typeof (string);
            AssertHelper.AssertNotNull(expression, "expression");

            if (calcFunc == null)
            {
                isCorrect = false;
                return null;
            }
            var stringSqlStatement = calculationToSql.ExpressionToSql(calcFunc.Arguments[0], context, out isCorrect, out resultType, true);
            // Reset before the success check because the argument call overwrote it; on failure
            // null is returned while resultType stays string.
            resultType = typeof (string);
            if (!isCorrect)
                return null;

            // An argument s yields (upper(s)); the brackets keep it whole when it is combined into
            // larger expressions.
            return new SqlUpperFunction
            {
                SqlObject = stringSqlStatement
            }.SurroundWithBracket();
        }
    }
}
