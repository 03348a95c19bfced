using System;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.Common;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Schema;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.MathExpressions
{
    /// <summary>
    /// Binary "/". The result type is reported as double regardless of the operand types.
    /// </summary>
    [EntityFilterExpression(typeof(DivOpExpression))]
    class DivOpFormatter : BinaryOpFormatter
    {
        protected virtual string GetOperationString()
        {
            return "/";
        }

        protected override Dalritor.Core.QueryBuilder.Data.SqlRelationOperators GetOperation()
        {
            return SqlRelationOperators.NotRelationOperator;
        }

        protected override Dalritor.Core.QueryBuilder.Data.SqlOperator GetOperator()
        {
            return SqlOperator.Div;
        }

        protected override bool IsInvertMeaning()
        {
            return false;
        }

        protected override Type GetResultType(Type parameterType)
        {
            // Reported as double even when both operands are int; PrepareArgument converts
            // integer operands so that SQL does not truncate.
            return typeof(double);
        }

        /// <summary>
        /// Operands are bracketed so that a compound operand is divided as a whole; integer
        /// operands are converted to FLOAT, as SQL would otherwise divide them as integers.
        /// </summary>
        protected override SqlStatement PrepareArgument(SqlStatement sql, Type parameterType)
        {
            if (parameterType == typeof(short) || parameterType == typeof(int) || parameterType == typeof(long))
                return new SqlConvertFunction { SqlObject = sql.SurroundWithBracket(), Type = SqlDataTypes.Float };
            return sql.SurroundWithBracket();
        }
    }
}
