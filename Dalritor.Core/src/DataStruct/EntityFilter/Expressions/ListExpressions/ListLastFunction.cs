/*
 * Selects position 0 of the list like ListFirstFunction, but reports GetIsInverse as true to its
 * order-aware base. The base takes a list and an item expression.
 */
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.Expressions;
using Dalritor.Core.DataStruct.Editors.Expressions;
using CommonResource = Dalritor.Common.Resource;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions
{
	[LocalizedDisplayName("ExpressionName_ListLast")]
	[LocalizedDescription("ExpressionDescription_ListLast", true)]
	public class ListLastFunction : ListBaseDoubleOrderFunction
	{
		public ListLastFunction(params Expression[] arguments) : base(arguments)
		{
		}

		public ListLastFunction(Expression list, Expression item) : this(new[]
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
				return "ListLast";
			}
		}

		public static string DisplayOperationCode
		{
			get
			{
				return CommonResource.Properties.Resources.Expressions_ListLast;
			}
		}

		public override object Clone()
		{
			return new ListLastFunction(CloneArguments());
		}

		protected override int GetResultPosition(int currentPosition, int count)
		{
			// Returns 0, not count - 1; only GetIsInverse distinguishes this class from
			// ListFirstFunction.
			return 0;
		}

		public override int GetTop()
		{
			// One entity is enough, since only position 0 is read.
			return 1;
		}

		public override bool GetIsInverse()
		{
			return true;
		}

		public override T Accept<T>(IVisitor<T> visitor)
		{
			return visitor.Visit(this);
		}

		public override Expression Copy(params Expression[] args)
		{
			return new ListLastFunction(args);
		}
	}
}
