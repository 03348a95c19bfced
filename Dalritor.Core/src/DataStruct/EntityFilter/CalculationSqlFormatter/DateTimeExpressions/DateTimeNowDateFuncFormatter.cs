/*
 * Emits the current date by converting SqlGetDateFunction to SqlDataTypes.Date. It takes no
 * operands and cannot fail.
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
    [EntityFilterExpression(typeof(DateTimeNowDateFunction))]
    internal class DateTimeNowDateFuncFormatter: ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext retriever, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType,bool convertToString=false)
        {
            // Nothing is translated here, so isCorrect is always true and the incoming expression
            // is not inspected.
            isCorrect = true;
            resultType = typeof(DateTime);
            // Converting to Date yields today's date, in contrast to DateTimeNowFuncFormatter,
            // which returns the bare SqlGetDateFunction.
            return new SqlConvertFunction() {SqlObject=new SqlGetDateFunction(),Type=SqlDataTypes.Date }; ;
        }
    }
}
