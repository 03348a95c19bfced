/*
 * Places the SQL text held by a PlainSqlExpression into the statement as custom SQL. Any other
 * expression kind is declined with isCorrect false.
 */
using System;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.CommonExpressions
{
    [EntityFilterExpression(typeof(PlainSqlExpression))]
    internal class PlainSqlFormatter : ISqlCalculationFormatter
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
            var constant = expression as PlainSqlExpression;
            resultType = null;
            AssertHelper.AssertNotNull(expression, "expression");

            // A null resultType marks the declined case.
            if (constant == null)
            {
                isCorrect = false;
                return null;
            }

            // resultType is reported as int, whatever the SQL text actually produces.
            resultType = typeof(int);
            // Value must hold a string for this cast. The text is placed into the statement as it
            // is written.
            return new SqlCustomSql((string)constant.Value);
        }
    }
}
