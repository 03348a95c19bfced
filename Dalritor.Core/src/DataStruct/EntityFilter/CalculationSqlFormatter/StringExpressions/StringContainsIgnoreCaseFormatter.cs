/*
 * Translates a case-insensitive contains test into a LIKE condition that upper-cases both the
 * searched text and the pattern built around the second string.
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
    [EntityFilterExpression(typeof (StringContainsIgnoreCaseExpression))]
    internal class StringContainsIgnoreCaseFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            var calcFunc = expression as StringContainsIgnoreCaseExpression;
            resultType = null;
            AssertHelper.AssertNotNull(expression, "expression");

            if (calcFunc == null)
            {
                isCorrect = false;
                return null;
            }

            // Both operands are requested as strings; if either fails, null is returned with
            // isCorrect false.
            var stringSqlStatement = calculationToSql.ExpressionToSql(calcFunc.Value1, context, out isCorrect, out resultType, true);
            if (!isCorrect)
                return null;
            var stringSqlStatement2 = calculationToSql.ExpressionToSql(calcFunc.Value2, context, out isCorrect, out resultType, true);
            if (!isCorrect)
                return null;

            // Set after the operand calls, because they overwrite resultType.
            resultType = typeof(bool);
            // Example: the search operand s gives UPPER(text) LIKE UPPER('%' + (s) + '%'), so s =
            // 'ab' matches through the pattern %AB%.
            return new SqlCondition(new SqlUpperFunction{SqlObject = stringSqlStatement},SqlRelationOperators.Like,new SqlUpperFunction(){SqlObject=new SqlConstant("%")
                .Plus(stringSqlStatement2.SurroundWithBracket()).Plus(new SqlConstant("%"))} );
        }
    }
}
