/*
 * Abstract base for one-argument math functions. ArgumentsCount is fixed at 1, and Accept binds
 * visitor.Visit with this typed as MathOneParamFunction.
 */
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions
{
    [LocalizedDescriptionList("ExpressionArg_Math1_1")]
    public abstract class MathOneParamFunction : MathFunction
    {
        public MathOneParamFunction(params Expression[] arguments) : base(arguments)
        {
        }

        protected override int ArgumentsCount => 1;

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
