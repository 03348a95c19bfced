/*
 * Turns an empty expression into a constant empty string. It reads none of its inputs, so the
 * context and the convertToString flag change nothing.
 */
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.CommonExpressions
{
    using System;

    using Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;


    using Utilities;

    /// <summary>
    /// Always succeeds with an empty string constant typed as String, whatever the expression.
    /// </summary>
    [EntityFilterExpression(typeof(EmptyExpression))]
    internal class EmptyFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(
            Expression expression,
            CalculationFormatterContext retriever,
            ICalculationToSql calculationToSql,
            out Boolean isCorrect,
            out Type resultType,
            Boolean convertToString = false)
        {
            isCorrect = true;
            // Typed as String to match the constant's value, the same type ConstantFormatter gives
            // a null value.
            resultType = typeof(System.String);
            return new SqlConstant(string.Empty);
        }
    }
}
