/*
 * Turns a multi-operand string concatenation into one SqlConcatFunction. Each operand is
 * translated in order with string conversion requested, so every part arrives as text, and the
 * result type is always string.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.MultyExpressions
{
    [EntityFilterExpression(typeof(MultyConcatStringExpression))]
    class MultyConcatStringFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression,CalculationFormatterContext context,ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            isCorrect = true;
            var function = expression as MultyConcatStringExpression; resultType = typeof(string);
            List<SqlStatement> formula = new List<SqlStatement>();
            foreach (Expression arg in function.Operands)
            {
                Type outType;
                var sqlArg = calculationToSql.ExpressionToSql(arg, context, out isCorrect, out outType, true);
                // The first failing operand returns null with isCorrect false, and the parts
                // already collected are discarded.
                if (!isCorrect)
                    return null;
                formula.Add(sqlArg);
            }
            // Operands keep their order, so a, b, c concatenates as a, then b, then c.
            return new SqlConcatFunction() { ConcatingSqlStatements = formula };
        }

    }
}
