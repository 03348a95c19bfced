/*
 * Emits an SQL NULL constant for a NullFunction. It never reads the expression, context or
 * translator, and it always reports success with object as the result type.
 */
using System;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.CommonExpressions
{
    [EntityFilterExpression(typeof(NullFunction))]
    internal class NullFunctionFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(
            Expression expression,
            CalculationFormatterContext context,
            ICalculationToSql calculationToSql,
            out bool isCorrect,
            out Type resultType,
            bool convertToString = false)
        {
            // Reporting object leaves the NULL without a specific type.
            resultType = typeof(object);
            isCorrect = true;
            return new SqlConstant(null);
        }
    }
}
