/*
 * Translates a find-position call into a char-index function over two strings, minus 1 and
 * bracketed, and reports an int result.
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
    [EntityFilterExpression(typeof (StringSubstringIndex))]
    internal class StringSubstringIndexFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            var calcFunc = expression as StringSubstringIndex;
            resultType = typeof (int);
            AssertHelper.AssertNotNull(expression, "expression");

            if (calcFunc == null)
            {
                isCorrect = false;
                return null;
            }

            // Both strings are requested with string conversion. The first becomes the index
            // function's SqlObject and the second its SecondObject, in that order.
            var string1SqlStatement = calculationToSql.ExpressionToSql(calcFunc.Arguments[0], context, out isCorrect, out resultType, true);
            if (!isCorrect)
                return null;

            var string2SqlStatement = calculationToSql.ExpressionToSql(calcFunc.Arguments[1], context, out isCorrect, out resultType, true);
            if (!isCorrect)
                return null;

            // Reset because the string translations overwrote resultType with their own types.
            resultType = typeof (int);
            // Subtracting 1 turns a 1-based position into a 0-based one. With CHARINDEX semantics,
            // a match at position 3 gives 2 and no match (0) gives -1.
            return new SqlOperation
            {
                OperandA = new SqlCharIndexFunction
                {
                    SqlObject = string1SqlStatement,
                    SecondObject = string2SqlStatement
                },
                OperandB = new SqlConstant(1),
                Operator = SqlOperator.Minus,
                SurroundWithBrackets = true
            };
        }
    }
}
