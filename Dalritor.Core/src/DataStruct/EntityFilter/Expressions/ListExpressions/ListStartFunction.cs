/*
 * Evaluates the item expression against the first entity of a list and returns that value, or null
 * for an empty list.
 */
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.Expressions;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using CommonResource = Dalritor.Common.Resource;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions
{
	[LocalizedDisplayName("ExpressionName_ListStart")]
	[LocalizedDescription("ExpressionDescription_ListStart", true)]
	public class ListStartFunction : ListBaseDoubleFunction
	{
		public ListStartFunction(params Expression[] arguments) : base(arguments)
		{
		}

		public ListStartFunction(Expression list, Expression item) : this(new[]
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
				return "ListStart";
			}
		}

		public static string DisplayOperationCode
		{
			get
			{
				return CommonResource.Properties.Resources.Expressions_ListStart;
			}
		}

		public override object Clone()
		{
			return new ListStartFunction(CloneArguments());
		}

		public override object EvaluateList(ExpressionContext context, IEntity[] list, IEntityIconTable entityIconTable)
		{
			// An empty list yields null without evaluating the item expression.
			if (list.Length == 0)
			{
				return null;
			}
			string keyProperty;
			// Reads list[0] directly instead of going through an order-aware position, and
			// discards the key property output.
			return context.ExpressionEvaluator.Evaluate(ItemExpression, list[0], out keyProperty, null, null, null, false, true);
		}

		public override int GetTop()
		{
			// Only the first entity is read.
			return 1;
		}

		public override T Accept<T>(IVisitor<T> visitor)
		{
			return visitor.Visit(this);
		}

		public override Expression Copy(params Expression[] args)
		{
			return new ListStartFunction(args);
		}
	}
}
