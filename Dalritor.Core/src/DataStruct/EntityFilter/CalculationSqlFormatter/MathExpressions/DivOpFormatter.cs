using System;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.Common;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.QueryBuilder.Data;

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
            // Reported as double even when both operands are int. No cast is added to the SQL
            // here.
            return typeof(double);
        }

        /// <summary>
        /// Operands are only bracketed so that a compound operand is divided as a whole.
        /// </summary>
        protected override SqlStatement PrepareArgument(SqlStatement sql, Type parameterType)
        {
            return sql.SurroundWithBracket();
        }
    }
}
