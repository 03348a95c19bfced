/*
 * Formats a multiplication over any number of operands as a chain of SQL multiply operations. Each
 * operand is translated in order, and null is returned as soon as one fails.
 */
using System;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.MultyExpressions
{
    [EntityFilterExpression(typeof(MultyMulExpression))]
    class MultyMulFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression,CalculationFormatterContext context,ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            isCorrect = true;
            var function = expression as MultyMulExpression;
            SqlStatement formula =null;
            // The result type starts as int, so operands that are all int report int.
            resultType = typeof(int);
            foreach (Expression arg in function.Operands)
            {
                Type outType;
                SqlStatement sqlArg = calculationToSql.ExpressionToSql(arg, context,out isCorrect, out outType,false);
                if (!isCorrect)
                    return null;
                // Every operand is bracketed before multiplying, so operands a and b + c give (a)
                // * (b + c) rather than a * b + c.
                formula = formula == null ? sqlArg.SurroundWithBracket() : formula.Multiply(sqlArg.SurroundWithBracket());
                // The result type starts as int. After each operand is added it takes that
                // operand's type unless the type is int, so the last such type wins.
                if(outType != typeof(int))
                resultType = outType;
            }
            return formula;
        }
    }
}
