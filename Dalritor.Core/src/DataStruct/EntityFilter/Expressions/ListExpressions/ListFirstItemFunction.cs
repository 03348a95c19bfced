/*
 * Selects position 0 of an ordered list given as the only argument, and types the result as that
 * list's element type. Apart from GetIsInverse, it matches ListLastItemFunction.
 */
using System.Collections.Generic;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;
using CommonResource = Dalritor.Common.Resource;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions
{
	[LocalizedDisplayName("ExpressionName_ListFirstItem")]
	[LocalizedDescription("ExpressionDescription_ListFirstItem", true)]
	public class ListFirstItemFunction : ListBaseSingleOrderFunction
	{
		public ListFirstItemFunction(params Expression[] arguments) : base(arguments)
		{
		}

		public ListFirstItemFunction(Expression list) : this(new[]
		{
			list
		})
		{
		}

		public override Editors.Expressions.ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
		{
			// Takes ListType of the list's expression type, so a list of T gives a result typed as
			// T.
			return List.GetExpressionType(typeContext, entityManager).ListType;
		}

		public static string OperationCode
		{
			get
			{
				return "ListFirstItem";
			}
		}

		public static string DisplayOperationCode
		{
			get
			{
				return CommonResource.Properties.Resources.Expressions_ListFirstItem;
			}
		}

		public override object Clone()
		{
			return new ListFirstItemFunction(CloneArguments());
		}

		protected override int GetResultPosition(int currentPosition, int count)
		{
			// Returns 0 whatever the current position and count.
			return 0;
		}

		public override int GetTop()
		{
			// One entity suffices, as only position 0 is read.
			return 1;
		}

		public override T Accept<T>(IVisitor<T> visitor)
		{
			return visitor.Visit(this);
		}

		public override Expression Copy(params Expression[] args)
		{
			return new ListFirstItemFunction(args);
		}
	}
}
