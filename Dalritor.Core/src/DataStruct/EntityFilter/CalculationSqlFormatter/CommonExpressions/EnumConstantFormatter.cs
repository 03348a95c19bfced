/*
 * Turns an enum constant from an entity-filter calculation into an integer SQL constant, and uses
 * isCorrect to report whether the expression was an enum constant at all.
 */
using System;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.CommonExpressions
{
    [EntityFilterExpression(typeof(EnumConstantExpression))]
    internal class EnumConstantFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(
            Expression expression,
            CalculationFormatterContext context,
            ICalculationToSql calculationToSql,
            out bool isCorrect,
            out Type resultType,
            bool convertToString = false)
        {
            isCorrect = true;
            var constant = expression as EnumConstantExpression;
            resultType = null;
            AssertHelper.AssertNotNull(expression, "expression");

            // Any other expression kind is declined, with isCorrect false and resultType null.
            if (constant == null)
            {
                isCorrect = false;
                return null;
            }

            // resultType is int in both branches, so a null enum value still reports int while it
            // emits SQL NULL.
            resultType = typeof(int);
            if (constant.Value == null)
                return new SqlConstant(null);
            // The cast gives the member's numeric value; a member defined as 3 becomes the
            // constant 3.
            return new SqlConstant((int)constant.Value);
        }
    }
}
