/*
 * Renders a LIKE comparison between two operands through the shared binary formatter. The relation
 * operator carries the comparison, so no arithmetic operator is supplied.
 */
using System;
using System.Linq.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.StringExpressions
{
    [EntityFilterExpression(typeof (StringLikeExpression))]
    internal class StringLikeFormatter : BinaryOpFormatter
    {
        protected virtual string GetOperationString()
        {
            return "LIKE";
        }

        /// <summary>
        /// Like is the relation rendered between the two operands.
        /// </summary>
        protected override SqlRelationOperators GetOperation()
        {
            return SqlRelationOperators.Like;
        }

        protected override SqlOperator GetOperator()
        {
            // A LIKE comparison is described through GetOperation; this member throws if called.
            throw new NotImplementedException();
        }

        /// <summary>
        /// No inversion, so the comparison is a plain LIKE and not its negated form.
        /// </summary>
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
