/*
 * Gives the 1-based position of the entity being evaluated within a list expression's result, or
 * null when there is none. The result is typed as the model's integer type.
 */
using System.Collections.Generic;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.Common.Interfaces;
using CommonResource = Dalritor.Common.Resource;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions
{
	[LocalizedDisplayName("ExpressionName_ListItemPosition")]
	[LocalizedDescription("ExpressionDescription_ListItemPosition", true)]
	public class ListItemPositionFunction : ListBaseSingleFunction
	{
		public ListItemPositionFunction(params Expression[] arguments) : base(arguments)
		{
		}

		public ListItemPositionFunction(Expression list) : this(new[]
		{
			list
		})
		{
		}

		public override Editors.Expressions.ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
		{
			return Editors.Expressions.ExpressionType.GetIntType(typeContext.Model);
		}

		public static string OperationCode
		{
			get
			{
				return "ListItemPosition";
			}
		}

		public static string DisplayOperationCode
		{
			get
			{
				return CommonResource.Properties.Resources.Expressions_ListItemPosition;
			}
		}

		public override object Clone()
		{
			return new ListItemPositionFunction(CloneArguments());
		}

		public override object EvaluateList(ExpressionContext context, IEntity[] list, IEntityIconTable entityIconTable)
		{
			// An empty list returns null, not 0.
			if (list.Length == 0)
			{
				return null;
			}
			List<IEntity> entities = new List<IEntity>(list);
			// IndexOf uses the default equality for IEntity and stops at the first match, so a
			// duplicated entity reports its earliest position.
			int index = entities.IndexOf(context.Entity);
			// An entity missing from the list returns null, the same as the empty-list case.
			if (index < 0)
			{
				return null;
			}
			// Converts to 1-based: for list [A, B, C] and context entity B, IndexOf gives 1 and
			// the result is 2.
			return index + 1;
		}

		public override T Accept<T>(IVisitor<T> visitor)
		{
			return visitor.Visit(this);
		}

		public override Expression Copy(params Expression[] args)
		{
			return new ListItemPositionFunction(args);
		}
	}
}
