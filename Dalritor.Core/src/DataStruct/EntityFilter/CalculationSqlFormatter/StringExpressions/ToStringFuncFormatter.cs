/*
 * Translates a to-string call into a convert function that casts the bracketed first argument to
 * the string data type.
 */
using System;
using System.Linq.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.QueryBuilder.Schema;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.StringExpressions
{
    [EntityFilterExpression(typeof (ToStringFunction))]
    internal class ToStringFuncFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext retriever, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            resultType = typeof (string);
            var calcFunc = expression as ToStringFunction;
            if (calcFunc == null)
            {
                isCorrect = false;
                return null;
            }

            // The argument is already requested with string conversion, and the explicit convert
            // below is applied on top of it.
            var stringSqlStatement = calculationToSql.ExpressionToSql(calcFunc.Arguments[0], retriever, out isCorrect, out resultType, true);
            // Reset because the argument call overwrote resultType; string is reported even when
            // translation failed.
            resultType = typeof (string);
            if(!isCorrect)
                return null;
            // An argument n becomes a convert of (n) to SqlDataTypes.String.
            return new SqlConvertFunction
            {
                SqlObject = stringSqlStatement.SurroundWithBracket(),
                Type = SqlDataTypes.String
            };
        }
    }
}
