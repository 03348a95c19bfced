/*
 * Formats an addition over any number of operands as a chain of SQL plus operations. Each operand
 * is translated in order, and one running result type is chosen from them.
 */
using System;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.MultyExpressions
{
    [EntityFilterExpression(typeof(MultyAddExpression))]
    class MultyAddFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression,CalculationFormatterContext context,ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            isCorrect = true;
            var function = expression as MultyAddExpression;
            SqlStatement formula = null;
            // The result type starts at int. A string operand sets string, and any type other than
            // int or long replaces the current type: int, long gives int, while int, double gives
            // double.
            resultType = typeof(int);
            foreach (Expression arg in function.Operands)
            {
                Type outType;
                SqlStatement sqlArg = calculationToSql.ExpressionToSql(arg, context,out isCorrect, out outType,false);
                if (outType == typeof(string))
                    resultType = outType;
                else
                    if (outType != typeof(int) && outType != typeof(long))
                    resultType = outType;
                if (!isCorrect)
                    return null;
                // While the running type is string, each operand is wrapped in ISNULL with an
                // empty string, so a NULL part does not null the whole concatenation.
                var sqlArgStatement = resultType == typeof(string) ?
                    new SqlIsNullFunction(sqlArg.SurroundWithBracket(), new SqlConstant("")) : sqlArg.SurroundWithBracket();
                formula = formula == null ? sqlArgStatement : formula.Plus(sqlArgStatement);
            }
            // With no operands the loop never runs, and null is returned with isCorrect still
            // true.
            return formula;
        }
    }
}
