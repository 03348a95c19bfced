/*
 * Joins two strings with a delimiter in SQL. Empty parts are first turned into null. Each part is
 * then prefixed with the delimiter, the prefixed parts are concatenated, and a stuff function cuts
 * off the leading delimiter. All three arguments are translated with string conversion requested,
 * and any failure returns null with isCorrect false.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.StringExpressions
{
    [EntityFilterExpression(typeof (StringConcatWithDelimeterExpression))]
    internal class StringConcatWithDelimeterFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext retriever, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            var calcFunc = expression as StringConcatWithDelimeterExpression;
            resultType = null;
            if (calcFunc == null)
            {
                isCorrect = false;
                return null;
            }
            // Arguments are read by position: 0 and 1 are the parts and 2 is the delimiter.
            var stringSqlStatement = calculationToSql.ExpressionToSql(calcFunc.Arguments[0], retriever, out isCorrect, out resultType, true);
            if(!isCorrect)
                return null;
            var stringSqlStatement2 = calculationToSql.ExpressionToSql(calcFunc.Arguments[1], retriever, out isCorrect, out resultType, true);
            if (!isCorrect)
                return null;
            var stringSqlStatement3 = calculationToSql.ExpressionToSql(calcFunc.Arguments[2], retriever, out isCorrect, out resultType, true);
            if (!isCorrect)
                return null;
            resultType = typeof (string);

            // The stuff function starts at position 1 and replaces a delimiter-length run of
            // characters with an empty string, which removes the delimiter placed before the first
            // part.
            var stuffFunction=new SqlStuffFunction()
            {
                SqlObject = new SqlConcatFunction()
                {
                    ConcatingSqlStatements=new List<SqlStatement>()
                    {
                        SqlWriterHelper.Plus(stringSqlStatement3,new SqlNullIfFunction()
                        {
                            SqlObject = stringSqlStatement,
                            SecondObject = new SqlConstant("")
                        }),
                        SqlWriterHelper.Plus(stringSqlStatement3,new SqlNullIfFunction()
                        {
                            SqlObject = stringSqlStatement2,
                            SecondObject = new SqlConstant("")
                        })
                    }
                },
                ReplaceWith = new SqlConstant(""),
                Start=new SqlConstant(1)
            };
            // A non-null constant delimiter has its length computed here, so ', ' gives 2; any
            // other delimiter gets a length function that is evaluated in SQL.
            stuffFunction.Length = stringSqlStatement3 is SqlConstant && (stringSqlStatement3 as  SqlConstant).Value !=null ? (SqlStatement)new SqlConstant((stringSqlStatement3 as  SqlConstant).Value.ToString().Length) : new SqlLengthFunction()
            {
                SqlObject= stringSqlStatement3
            };
            return stuffFunction;
        }
    }
}
