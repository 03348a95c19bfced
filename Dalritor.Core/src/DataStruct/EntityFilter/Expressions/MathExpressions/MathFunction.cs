/*
 * Abstract base for math function nodes built on FunctionExpression. Accept binds visitor.Visit
 * with this typed as MathFunction, so a Visit overload for MathFunction can handle them as a
 * group.
 */
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions
{
    public abstract class MathFunction : FunctionExpression
    {
        public MathFunction(params Expression[] arguments) : base(arguments)
        {
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
