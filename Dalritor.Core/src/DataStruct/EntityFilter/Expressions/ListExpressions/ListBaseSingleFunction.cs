/*
 * Fixes the argument count of list functions to one, so the list definition at position 0, reached
 * through List, is their only input.
 */
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions
{
    /// <summary>
    /// Base for list functions whose only argument is the list.
    /// </summary>
    [LocalizedDescriptionList("ExpressionArg_List_1")]
    public abstract class ListBaseSingleFunction : ListBaseFunction
    {
        protected ListBaseSingleFunction(params Expression[] arguments) : base(arguments)
        {
        }

        protected override int ArgumentsCount => 1;

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
