/*
 * Turns an OktmoIncludesExpression into a SqlOktmoIncludesFunction. Value1 and Value2 are
 * converted through the shared ICalculationToSql translator and placed as the parent and child
 * Oktmo operands, with the call surrounded by brackets. The result type is bool. A mismatched
 * expression or a failed operand translation yields null with isCorrect false.
 */
using System;
using System.Linq.Expressions;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.RelationExpressions
{
    /// <summary>
    /// Класс для представления окомту включения в SQLito.
    /// </summary>
    [EntityFilterExpression(typeof(OktmoIncludesExpression))]
    class OktmoIncludesFormatter : ISqlCalculationFormatter
    {
        /// <summary>
        /// Форматирование выражения окомту включения в объекты SQLito.
        /// </summary>
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            var expr = expression as OktmoIncludesExpression;
            resultType = typeof (bool);
            // The assertion is given the raw argument before the type test, so a null expression
            // reaches AssertHelper rather than the isCorrect path.
            AssertHelper.AssertNotNull(expression, "expression");
            if (expr == null)
            {
                isCorrect = false;
                return null;
            }
            Type temp;
            // Value1 fills ParentOktmo and Value2 fills ChildOktmo, so swapping these two calls
            // swaps the roles of the operands. The operand types written to temp are not used.
            SqlStatement first = calculationToSql.ExpressionToSql(expr.Value1, context, out isCorrect, out temp);
            if (!isCorrect)
            {
                return null;
            }
            SqlStatement second = calculationToSql.ExpressionToSql(expr.Value2, context, out isCorrect, out temp);
            if (!isCorrect)
            {
                return null;
            }
            return new SqlOktmoIncludesFunction
                          {
                              ParentOktmo = first,
                              ChildOktmo = second,
                              SurroundWithBrackets = true
                          };
        }
    }
}
