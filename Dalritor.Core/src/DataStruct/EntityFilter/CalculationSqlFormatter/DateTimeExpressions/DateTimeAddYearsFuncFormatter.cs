/*
 * Translates a DateTimeAddYearsFunction filter expression into a SQL date-add on the year part,
 * and reports DateTime as the CLR result type. Interval, FromDate and DefaultInterval are each
 * converted in that order through the shared ICalculationToSql. The first operand that fails to
 * convert ends the method with null and isCorrect left false.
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
    [EntityFilterExpression(typeof(DateTimeAddYearsFunction))]
    internal class DateTimeAddYearsFuncFormatter: ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext retriever, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType,bool convertToString=false)
        {
            var dateTimeAddYearsFuncExpr = expression as DateTimeAddYearsFunction;
            resultType = typeof(DateTime);
            // resultType is set before this check so that the out parameter is assigned on the
            // early-return path too. An expression of any other type yields isCorrect false and
            // null.
            if (dateTimeAddYearsFuncExpr == null)
            {
                isCorrect = false; return null;
            }
            Type intervalResultType;
            var intervalSql = calculationToSql.ExpressionToSql(dateTimeAddYearsFuncExpr.Interval, retriever, out isCorrect,out intervalResultType);
            if (!isCorrect) { return null; }

            Type fromDateResultType;
            var fromDateSql = calculationToSql.ExpressionToSql(dateTimeAddYearsFuncExpr.FromDate, retriever, out isCorrect, out fromDateResultType);
            if (!isCorrect) { return null; }

            Type defaultDurationResultType;
            var defaultDurationSql = calculationToSql.ExpressionToSql(dateTimeAddYearsFuncExpr.DefaultInterval, retriever, out isCorrect, out defaultDurationResultType);
            if (!isCorrect) { return null; }
            // The duration wraps the bracketed Interval and DefaultInterval in SqlIsNullFunction,
            // with Interval first. The years are applied to FromDate, which is not bracketed.
            return new SqlDateAddFunction()
            {
                SqlObject = fromDateSql,
                Duration = new SqlIsNullFunction(intervalSql.SurroundWithBracket(), defaultDurationSql.SurroundWithBracket()),
                DatePart = SqlDateParts.Year
            };

        }
    }

}
