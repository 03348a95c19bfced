/*
 * Turns a DateTimeDayCountFunction into a SQL date difference over its two arguments, using date
 * part SqlDateParts.D, and reports the result as int. Both arguments are translated in order by
 * the shared ICalculationToSql. If either one fails, the method returns null with isCorrect false.
 */
using System;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Schema;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.DateTimeExpressions
{
    [EntityFilterExpression(typeof(DateTimeDayCountFunction))]
    internal class DateTimeDayCountFuncFormatter: ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext retriever, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType,bool convertToString=false)
        {
            var dateTimeDayCountFuncExpr = expression as DateTimeDayCountFunction;
            resultType = typeof(int);
            // Any expression that is not a DateTimeDayCountFunction is rejected here. resultType
            // has already been assigned, as every return path requires.
            if (dateTimeDayCountFuncExpr == null)
            {
                isCorrect = false; return null;
            }
            Type firstDateResultType;
            var firstDateSql = calculationToSql.ExpressionToSql(dateTimeDayCountFuncExpr.Arguments[0], retriever, out isCorrect, out firstDateResultType);
            if (!isCorrect) { return null; }

            Type secondDateResultType;
            // The second argument is only translated once the first has succeeded, so a failure in
            // Arguments[0] skips this call.
            var secondDateSql = calculationToSql.ExpressionToSql(dateTimeDayCountFuncExpr.Arguments[1], retriever, out isCorrect, out secondDateResultType);
            if (!isCorrect) { return null; }

            // Arguments[0] becomes SqlObject and Arguments[1] becomes SecondDate. Swapping them
            // swaps the operands of the rendered difference.
            return new SqlDateDiffFunction
            {
                SqlObject = firstDateSql,
                SecondDate = secondDateSql,
                DatePart = SqlDateParts.D
            };

        }
    }
}
