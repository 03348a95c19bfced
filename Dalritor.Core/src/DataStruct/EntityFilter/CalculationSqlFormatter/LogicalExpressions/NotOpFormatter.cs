/*
 * Translates a negation by toggling the InvertMeaning flag of the translated operand, or by
 * wrapping an operand that is not a condition in an inverted comparison with 1.
 */
using System;
using System.Linq.Expressions;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.LogicalExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.LogicalExpressions
{
    [EntityFilterExpression(typeof (NotOpExpression))]
    internal class NotOpFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            var calcFunc = expression as NotOpExpression;
            resultType = typeof (bool);
            // The assertion runs before the type check, so a null expression never reaches the
            // isCorrect false path.
            AssertHelper.AssertNotNull(expression, "expression");

            if (calcFunc == null)
            {
                isCorrect = false;
                return null;
            }
            var statement = calculationToSql.ExpressionToSql(calcFunc.Value1, context, out isCorrect, out resultType, false);
            // The operand's own type is discarded, and a negation always reports bool, even when
            // translation failed.
            resultType = typeof (bool);
            if (!isCorrect)
                return null;
            var sqlCondition = statement as SqlConditionBase;
            if(sqlCondition!=null)
            {
                // Toggling instead of setting means a double negation restores the original
                // meaning; the operand's statement is changed in place and returned.
                sqlCondition.InvertMeaning = !sqlCondition.InvertMeaning;
                return statement;
            }
            
            // A value operand such as a bit column v becomes an inverted (v) = 1.
            return new SqlCondition
            {
                OperandA = statement.SurroundWithBracket(),
                Operator = SqlRelationOperators.Equal,
                OperandB = new SqlConstant(1),
                InvertMeaning = true
            };
            
        }
    }
}
