/*
 * Selects the position after the current one in an ordered list through its order-aware base,
 * taking a list and an item expression.
 */
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;
using CommonResource = Dalritor.Common.Resource;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions
{
	[LocalizedDisplayName("ExpressionName_ListNext")]
	[LocalizedDescription("ExpressionDescription_ListNext", true)]
	public class ListNextFunction : ListBaseDoubleOrderFunction
	{
		public ListNextFunction(params Expression[] arguments) : base(arguments)
		{
		}

		public ListNextFunction(Expression list, Expression item) : this(new[]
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
				return "ListNext";
			}
		}

		public static string DisplayOperationCode
		{
			get
			{
				return CommonResource.Properties.Resources.Expressions_ListNext;
			}
		}

		public override object Clone()
		{
			return new ListNextFunction(CloneArguments());
		}

		protected override int GetResultPosition(int currentPosition, int count)
		{
			// At the last index there is no successor, so -1 is returned instead of count.
			// Example: with count 4, position 2 gives 3 and position 3 gives -1.
			if (currentPosition == count - 1)
			{
				return -1;
			}
			return currentPosition + 1;
		}

		public override T Accept<T>(IVisitor<T> visitor)
		{
			return visitor.Visit(this);
		}

		public override Expression Copy(params Expression[] args)
		{
			// Uses the arguments as given, without cloning them.
			return new ListNextFunction(args);
		}
	}
}
