/*
 * Translates a take-rightmost-characters call into a right function, using the first argument as
 * the text and the second as the length; unlike the left variant, it is not bracketed.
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
    [EntityFilterExpression(typeof (StringRightChars))]
    internal class StringRightCharsFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            var calcFunc = expression as StringRightChars;
            resultType = null;
            AssertHelper.AssertNotNull(expression, "expression");

            if (calcFunc == null)
            {
                isCorrect = false;
                return null;
            }

            // The text is requested as a string; if either call fails, null is returned with
            // isCorrect false.
            var stringSqlStatement = calculationToSql.ExpressionToSql(calcFunc.Arguments[0], context, out isCorrect, out resultType, true);
            if (!isCorrect)
                return null;
            // The length is translated with convertToString false so it stays numeric; ('abcdef',
            // 2) gives right(abcdef, 2).
            var intSqlStatement = calculationToSql.ExpressionToSql(calcFunc.Arguments[1], context, out isCorrect, out resultType, false);
            if (!isCorrect)
                return null;
            // Fixed to string here because the length call overwrote resultType.
            resultType = typeof (string);
            return new SqlRightFunction
            {
                SqlObject = stringSqlStatement,
                Length = intSqlStatement
            };
        }
    }
}
