using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions
{
    /// <summary>
    /// Base for math functions that take exactly two arguments.
    /// </summary>
    public abstract class MathTwoParamsFunction : MathFunction
    {
        public MathTwoParamsFunction(params Expression[] arguments) : base(arguments)
        {
        }

        protected override int ArgumentsCount => 2;

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
