/*
 * Supplies the settings a shared binary formatter needs to render OR between two boolean operands:
 * the Or operator, no relation operator, no inversion and a boolean result.
 */
using System;
using System.Linq.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.LogicalExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.LogicalExpressions
{
    [EntityFilterExpression(typeof (OrOpExpression))]
    internal class OrOpFormatter : BinaryOpFormatter
    {
        protected virtual string GetOperationString()
        {
            return "or";
        }

        /// <summary>
        /// Returns NotRelationOperator because OR joins two conditions instead of comparing them;
        /// the join itself comes from GetOperator.
        /// </summary>
        protected override SqlRelationOperators GetOperation()
        {
            return SqlRelationOperators.NotRelationOperator;
        }

        protected override SqlOperator GetOperator()
        {
            return SqlOperator.Or;
        }

        protected override bool IsInvertMeaning()
        {
            return false;
        }

        /// <summary>
        /// The result is boolean whatever the operand type is.
        /// </summary>
        protected override Type GetResultType(Type parameterType)
        {
            return typeof (bool);
        }
    }
}
