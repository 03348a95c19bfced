/*
 * Translates a take-leftmost-characters call into a bracketed left function, using the first
 * argument as the text and the second as the length.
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
    [EntityFilterExpression(typeof (StringLeftChars))]
    internal class StringLeftCharsFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            var calcFunc = expression as StringLeftChars;
            resultType = null;
            AssertHelper.AssertNotNull(expression, "expression");

            if (calcFunc == null)
            {
                isCorrect = false;
                return null;
            }

            // The text is requested with string conversion; if either call fails, null is returned
            // with isCorrect false.
            var stringSqlStatement = calculationToSql.ExpressionToSql(calcFunc.Arguments[0], context, out isCorrect, out resultType, true);
            if (!isCorrect)
                return null;
            // The length is translated without string conversion so it stays a number; arguments
            // ('abcdef', 3) give left(abcdef, 3).
            var intSqlStatement = calculationToSql.ExpressionToSql(calcFunc.Arguments[1], context, out isCorrect, out resultType, false);
            if (!isCorrect)
                return null;
            // Fixed to string here because the length call overwrote resultType.
            resultType = typeof (string);
            return new SqlLeftFunction
            {
                SqlObject = stringSqlStatement,
                Length = intSqlStatement,
                SurroundWithBrackets = true
            };
        }
    }
}
