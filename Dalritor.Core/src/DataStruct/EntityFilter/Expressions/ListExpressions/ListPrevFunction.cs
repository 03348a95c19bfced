/*
 * Selects the position before the current one in an ordered list through its order-aware base,
 * taking a list and an item expression.
 */
namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions
{
    using Dalritor.Core.DataStruct.CustomModel;
    using Dalritor.Core.Expressions;
    using CommonResource = Dalritor.Common.Resource;
    using Dalritor.Core.DataStruct.Editors.Expressions;
    using Dalritor.Core.Common.Attributes;
    using Dalritor.Core.Common.Interfaces;

    [LocalizedDisplayName("ExpressionName_ListPrev")]
	[LocalizedDescription("ExpressionDescription_ListPrev", true)]
	public class ListPrevFunction : ListBaseDoubleOrderFunction
	{
		public ListPrevFunction(params Expression[] arguments) : base(arguments)
		{
		}

		public ListPrevFunction(Expression list, Expression item) : this(new[]
		{
			list,
			item
		})
		{
		}

		public static string OperationCode
		{
			get
			{
				return "ListPrev";
			}
		}

		public static string DisplayOperationCode
		{
			get
			{
				return CommonResource.Properties.Resources.Expressions_ListPrev;
			}
		}

		public override object Clone()
		{
			return new ListPrevFunction(CloneArguments());
		}

		protected override int GetResultPosition(int currentPosition, int count)
		{
			// Needs no bounds check, because position 0 yields -1, the value ListNextFunction
			// returns past the end. Example: position 2 gives 1 and position 0 gives -1.
			return currentPosition - 1;
		}

		public override T Accept<T>(IVisitor<T> visitor)
		{
			return visitor.Visit(this);
		}

		public override Expression Copy(params Expression[] args)
		{
			// Uses the arguments as given, without cloning them.
			return new ListPrevFunction(args);
		}
	}
}
