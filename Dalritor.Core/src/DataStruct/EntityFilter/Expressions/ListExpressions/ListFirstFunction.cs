/*
 * Selects position 0 of the list handed in by its order-aware base, which takes a list and an item
 * expression. ListLastFunction has the same code apart from reporting GetIsInverse as true.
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
	[LocalizedDisplayName("ExpressionName_ListFirst")]
	[LocalizedDescription("ExpressionDescription_ListFirst", true)]
	public class ListFirstFunction : ListBaseDoubleOrderFunction
	{
		public ListFirstFunction(params Expression[] arguments) : base(arguments)
		{
		}

		public ListFirstFunction(Expression list, Expression item) : this(new[]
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
				return "ListFirst";
			}
		}

		public static string DisplayOperationCode
		{
			get
			{
				return CommonResource.Properties.Resources.Expressions_ListFirst;
			}
		}

		public override object Clone()
		{
			return new ListFirstFunction(CloneArguments());
		}

		protected override int GetResultPosition(int currentPosition, int count)
		{
			// Returns 0 whatever the current position or count, so the chosen position does not
			// depend on which entity is being evaluated.
			return 0;
		}

		public override int GetTop()
		{
			// One entity is enough, since only position 0 is read.
			return 1;
		}

		public override T Accept<T>(IVisitor<T> visitor)
		{
			return visitor.Visit(this);
		}

		public override Expression Copy(params Expression[] args)
		{
			return new ListFirstFunction(args);
		}
	}
}
