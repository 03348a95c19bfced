/*
 * Formats a modulo function node as a SQL % operation through the shared binary formatter base.
 * The base receives the operator, the fixed result type and the operand preparation from these
 * overrides.
 */
using System;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.Common;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.QueryBuilder.Data;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.MathExpressions
{
    [EntityFilterExpression(typeof(MathModFunction))]
    class MathModFuncFormatter : BinaryOpFormatter
    {
        protected virtual string GetOperationString()
        {
            return "%";
        }

        protected override Dalritor.Core.QueryBuilder.Data.SqlRelationOperators GetOperation()
        {
            return SqlRelationOperators.NotRelationOperator;
        }

        protected override Dalritor.Core.QueryBuilder.Data.SqlOperator GetOperator()
        {
            return SqlOperator.Mod;
        }

        protected override bool IsInvertMeaning()
        {
            return false;
        }

        protected override Type GetResultType(Type parameterType)
        {
            // Reported as int whatever the operand type, so a decimal operand still yields an int
            // result type.
            return typeof(int);
        }

        protected override SqlStatement PrepareArgument(SqlStatement sql, Type parameterType)
        {
            // Every operand is bracketed, so a compound operand such as a + b is taken whole
            // before %.
            return sql.SurroundWithBracket();
        }
    }
}
