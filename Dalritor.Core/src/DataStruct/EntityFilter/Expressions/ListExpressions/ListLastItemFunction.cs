/*
 * Selects position 0 of a list given as its only argument, with GetIsInverse reported as true. The
 * result is typed as the list's element type, and apart from that flag the class matches
 * ListFirstItemFunction.
 */
using System.Collections.Generic;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.Expressions;
using Dalritor.Core.DataStruct.Editors.Expressions;
using CommonResource = Dalritor.Common.Resource;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions
{
	[LocalizedDisplayName("ExpressionName_ListLastItem")]
	[LocalizedDescription("ExpressionDescription_ListLastItem", true)]
	public class ListLastItemFunction : ListBaseSingleOrderFunction
	{
		public ListLastItemFunction(params Expression[] arguments) : base(arguments)
		{
		}

		public ListLastItemFunction(Expression list) : this(new[]
		{
			list
		})
		{
		}

		public override Editors.Expressions.ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
		{
			// Takes the result type from ListType, the element type of the list's expression type.
			return List.GetExpressionType(typeContext, entityManager).ListType;
		}

		public static string OperationCode
		{
			get
			{
				return "ListLastItem";
			}
		}

		public static string DisplayOperationCode
		{
			get
			{
				return CommonResource.Properties.Resources.Expressions_ListLastItem;
			}
		}

		public override object Clone()
		{
			return new ListLastItemFunction(CloneArguments());
		}

		protected override int GetResultPosition(int currentPosition, int count)
		{
			// Returns 0 whatever the inputs; the inverse flag, not this index, separates it from
			// ListFirstItemFunction.
			return 0;
		}

		public override int GetTop()
		{
			// Only one entity is read.
			return 1;
		}

		public override bool GetIsInverse()
		{
			// Reports inverse order to the base, where ListFirstItemFunction keeps the default.
			return true;
		}

		public override T Accept<T>(IVisitor<T> visitor)
		{
			return visitor.Visit(this);
		}

		public override Expression Copy(params Expression[] args)
		{
			return new ListLastItemFunction(args);
		}
	}
}
