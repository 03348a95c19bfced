using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions
{
    /// <summary>
    /// Base for list functions that return one element of the ordered list, chosen by
    /// GetResultPosition.
    /// </summary>
    public abstract class ListBaseSingleOrderFunction : ListBaseSingleFunction
    {
        protected ListBaseSingleOrderFunction(params Expression[] arguments) : base(arguments)
        {
        }

        /// <summary>
        /// Position of the result in the list, given the position of the current entity (-1 when
        /// it is not in the list); a position outside the list gives null.
        /// </summary>
        protected abstract int GetResultPosition(int currentPosition, int count);

        public override object EvaluateList(ExpressionContext context, IEntity[] list, IEntityIconTable entityIconTable)
        {
            var position = GetResultPosition(System.Array.IndexOf(list, context.Entity), list.Length);
            if (position < 0 || position >= list.Length)
            {
                return null;
            }

            return list[position];
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
