/*
 * Supplies the multiplication settings for the shared binary-operator base: the SQL multiply
 * operator, no relation operator and no inverted meaning.
 */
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
    /// Binary "*". The result type follows the operand type, and each operand is bracketed so that
    /// a compound operand is multiplied as a whole.
    /// </summary>
    [EntityFilterExpression(typeof(MulOpExpression))]
    class MulOpFormatter : BinaryOpFormatter
    {
        protected virtual string GetOperationString()
        {
            return "*";
        }

        protected override Dalritor.Core.QueryBuilder.Data.SqlRelationOperators GetOperation()
        {
            return SqlRelationOperators.NotRelationOperator;
        }

        protected override Dalritor.Core.QueryBuilder.Data.SqlOperator GetOperator()
        {
            return SqlOperator.Mutiply;
        }

        protected override bool IsInvertMeaning()
        {
            return false;
        }

        /// <summary>
        /// For example, two decimal operands give a decimal result, and two int operands stay int,
        /// since no conversion to float is made as in division.
        /// </summary>
        protected override Type GetResultType(Type parameterType)
        {
            return parameterType;
        }

        /// <summary>
        /// No type-based conversion and no ISNULL wrapping are applied, so a null operand makes the
        /// whole product null in SQL.
        /// </summary>
        protected override SqlStatement PrepareArgument(SqlStatement sql, Type parameterType)
        {     
            return sql.SurroundWithBracket();
        }
    }
}
