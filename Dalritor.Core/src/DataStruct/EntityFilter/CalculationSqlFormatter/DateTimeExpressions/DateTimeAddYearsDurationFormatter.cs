/*
 * Turns an add-years-duration filter expression into nested SQL date-adds driven by a duration
 * stored as text. The text's first character is a sign, and the rest is split on ";" by
 * dbo.fn_ParseText2Table into rows whose positions 1, 2 and 3 hold years, months and days. Each
 * part is negated unless the sign is a space, then added to the start date in year, month, day
 * order. A NULL duration text leaves the start date unchanged.
 */
using System.Linq.Expressions;

using Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.DateTimeExpressions
{
    [EntityFilterExpression(typeof(DateTimeAddYearsDurationExpression))]
    class DateTimeAddYearsDurationFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out System.Type resultType, bool convertToString = false)
        {
            DateTimeAddYearsDurationExpression sqlExpr = expression as DateTimeAddYearsDurationExpression;
            resultType = typeof(System.DateTime);
            System.Type itemType;
            // The start date is translated first, then the duration text; either failure returns
            // null with isCorrect false.
            var fromDateSql = calculationToSql.ExpressionToSql(sqlExpr.FromDate, context, out isCorrect, out itemType);
            if (!isCorrect)
                return null;
            var sqlText = calculationToSql.ExpressionToSql(sqlExpr.Duration, context, out isCorrect, out itemType);
            if (!isCorrect)
                return null;
            // The split function receives the text with its sign stripped, and one call is built
            // here and shared by the three part subqueries, each of which runs it again.
            var parseFunc = new SqlFunctionCall()
            {
                Name = "fn_ParseText2Table",
                Scheme = "dbo",
                Parameters = new ExtendableList<SqlStatement>()
                {
                    new SqlSubstringFunction()
                    {
                        // SQL substring positions are 1-based, so start 2 skips the sign
                        // character; the length of 1000 caps how much text is split.
                        SqlObject = sqlText,
                        Start = new SqlConstant(2),
                        Length = new SqlConstant(1000)
                    },
                    new SqlConstant(";")
                }
            };
            // The sign is the single leftmost character of the duration text.
            var sign = new SqlLeftFunction()
            {
                SqlObject = sqlText,
                Length = new SqlConstant(1)
            };

            // Each subquery reads txt_value from the split row at a fixed position; for " 1;2;3"
            // position 1 yields "1", position 2 "2" and position 3 "3".
            var yearsText = new SqlSelectQuery()
            {
                SurroundWithBrackets = true,
                From = new SqlFromClause(new SqlAliasableObject(parseFunc)),
                Columns = {new SqlAliasableObject("txt_value") },
                Condition = new SqlCondition(
                    new SqlAliasableObject("Position"),
                    SqlRelationOperators.Equal,
                    new SqlConstant(1))
            };
            var monthsText = new SqlSelectQuery()
            {
                SurroundWithBrackets = true,
                From = new SqlFromClause(new SqlAliasableObject(parseFunc)),
                Columns = {new SqlAliasableObject("txt_value") },
                Condition = new SqlCondition(
                    new SqlAliasableObject("Position"),
                    SqlRelationOperators.Equal,
                    new SqlConstant(2))
            };
            var daysText = new SqlSelectQuery()
            {
                SurroundWithBrackets = true,
                From = new SqlFromClause(new SqlAliasableObject(parseFunc)),
                Columns = {new SqlAliasableObject("txt_value") },
                Condition = new SqlCondition(
                    new SqlAliasableObject("Position"),
                    SqlRelationOperators.Equal,
                    new SqlConstant(3))
            };


            // Only a leading space keeps a part positive; any other first character multiplies it
            // by -1, so "-1;2;3" subtracts 1 year, 2 months and 3 days.
            var signedYears = new SqlIfFunction(
                new SqlCondition(sign, SqlRelationOperators.Equal, new SqlConstant(" ")), yearsText)
            {
                Else = yearsText.Multiply(new SqlConstant(-1))
            };
            var signedMonths = new SqlIfFunction(
                new SqlCondition(sign, SqlRelationOperators.Equal, new SqlConstant(" ")), monthsText)
            {
                Else = monthsText.Multiply(new SqlConstant(-1))
            };
            var signedDays = new SqlIfFunction(
                new SqlCondition(sign, SqlRelationOperators.Equal, new SqlConstant(" ")), daysText)
            {
                Else = daysText.Multiply(new SqlConstant(-1))
            };

            // Years are added first, then months, then days, each wrapped around the previous
            // result; for " 1;2;3" the date moves 1 year, then 2 months, then 3 days.
            var shiftedDate = GetAddStatementWithParameter(fromDateSql, SqlDateParts.Year, signedYears);
            shiftedDate = GetAddStatementWithParameter(shiftedDate, SqlDateParts.Month, signedMonths);
            shiftedDate = GetAddStatementWithParameter(shiftedDate, SqlDateParts.Day, signedDays);

            // When the duration text is NULL the whole shift is skipped and the translated start
            // date is returned as is.
            return new SqlIfFunction(
                new SqlNotNullFunction()
                {
                    InnerSql = sqlText
                }, shiftedDate)
            {
                Else = fromDateSql
            };
        }

        /// <summary>
        /// Wraps one date-add around the previous statement, replacing a NULL part with 0 so a
        /// missing part leaves the date as it was.
        /// </summary>
        private SqlDateAddFunction GetAddStatementWithParameter(SqlStatement prevStatement, SqlDateParts type, SqlStatement param)
        {
            return new SqlDateAddFunction
            {
                SqlObject = prevStatement,
                Duration = new SqlIsNullFunction(param.SurroundWithBracket(), new SqlConstant(0)),
                DatePart = type
            };
        }
    }
}
