/*
 * Formats an addition node of an entity filter calculation as a SQL plus operation. The shared
 * binary formatter base receives the operator, the result type and the operand preparation from
 * these overrides.
 */
using System;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.Common;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.QueryBuilder.Data;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.MathExpressions
{
    [EntityFilterExpression(typeof(AddOpExpression))]
    class AddOpFormatter : BinaryOpFormatter
    {
        protected virtual string GetOperationString()
        {
            return "+";
        }

        protected override Dalritor.Core.QueryBuilder.Data.SqlRelationOperators GetOperation()
        {
            return SqlRelationOperators.NotRelationOperator;
        }

        protected override Dalritor.Core.QueryBuilder.Data.SqlOperator GetOperator()
        {
            return SqlOperator.Plus;
        }

        protected override bool IsInvertMeaning()
        {
            return false;
        }

        protected override Type GetResultType(Type parameterType)
        {
            // The sum keeps the operand type, so int plus int is reported as int and string plus
            // string as string.
            return parameterType;
        }

        protected override SqlStatement PrepareArgument(SqlStatement sql, Type parameterType)
        {
            // A string operand is wrapped in ISNULL with an empty string, so one NULL side does
            // not make the whole + concatenation NULL.
            if (parameterType == typeof(string))
                return new SqlIsNullFunction(sql.SurroundWithBracket(), new SqlConstant(""));
            return sql.SurroundWithBracket();
        }
    }
}
