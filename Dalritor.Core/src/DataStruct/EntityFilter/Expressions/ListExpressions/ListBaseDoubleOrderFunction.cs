using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions
{
    /// <summary>
    /// Base for list functions that evaluate the item expression on one element of the ordered
    /// list, chosen by GetResultPosition.
    /// </summary>
    public abstract class ListBaseDoubleOrderFunction : ListBaseDoubleFunction
    {
        protected ListBaseDoubleOrderFunction(params Expression[] arguments) : base(arguments)
        {
        }

        /// <summary>
        /// Position of the element to read, given the position of the current entity (-1 when it
        /// is not in the list); a position outside the list gives null.
        /// </summary>
        protected abstract int GetResultPosition(int currentPosition, int count);

        public override object EvaluateList(ExpressionContext context, IEntity[] list, IEntityIconTable entityIconTable)
        {
            var position = GetResultPosition(System.Array.IndexOf(list, context.Entity), list.Length);
            if (position < 0 || position >= list.Length)
            {
                return null;
            }

            string errorMessage;
            return context.ExpressionEvaluator.Evaluate(ItemExpression, list[position], out errorMessage);
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
