/*
 * Translates a substring test into text LIKE '%' + (search) + '%'. Case is not changed, so
 * matching follows the comparison rules of the database.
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
    [EntityFilterExpression(typeof (StringIncludeExpression))]
    internal class StringIncludeFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            var calcFunc = expression as StringIncludeExpression;
            resultType = null;
            AssertHelper.AssertNotNull(expression, "expression");

            if (calcFunc == null)
            {
                isCorrect = false;
                return null;
            }

            // Both operands are requested with string conversion; if either fails, null is
            // returned with isCorrect false.
            var stringSqlStatement = calculationToSql.ExpressionToSql(calcFunc.Value1, context, out isCorrect, out resultType, true);
            if (!isCorrect)
                return null;
            var stringSqlStatement2 = calculationToSql.ExpressionToSql(calcFunc.Value2, context, out isCorrect, out resultType, true);
            if (!isCorrect)
                return null;

            // The operand translations overwrite resultType, so the boolean type is set only after
            // both succeed.
            resultType = typeof(bool);
            // Both operands are bracketed; a search value 'x' yields the pattern %x%.
            return new SqlCondition(stringSqlStatement.SurroundWithBracket(), SqlRelationOperators.Like, new SqlConstant("%").Plus(stringSqlStatement2.SurroundWithBracket()).Plus(new SqlConstant("%")));
        }
    }
}
