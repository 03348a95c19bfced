/*
 * Evaluates an item expression for each entity of a list and reduces the values with
 * ListEvaluator.Min. Both the result and the item slot use the model's comparable type.
 */
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.Expressions;
using Dalritor.Core.Helpers;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using CommonResource = Dalritor.Common.Resource;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions
{
	[LocalizedDisplayName("ExpressionName_ListMin")]
	[LocalizedDescription("ExpressionDescription_ListMin", true)]
	public class ListMinFunction : ListBaseDoubleFunction
	{
		public ListMinFunction(params Expression[] arguments) : base(arguments)
		{
		}

		public ListMinFunction(Expression list, Expression item) : this(new[]
		{
			list,
			item
		})
		{
		}

		public override Editors.Expressions.ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
		{
			// The result is the comparable type rather than the item expression's own type.
			return Editors.Expressions.ExpressionType.GetComparableType(typeContext.Model);
		}

		public override Editors.Expressions.ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
		{
			// Slot 1, the item expression, must be comparable; slot 0 and any other index fall
			// back to the base rule.
			if (i == 1)
			{
				return Editors.Expressions.ExpressionType.GetComparableType(typeContext.Model);
			}
			return base.GetParameterExpressionType(i, typeContext);
		}

		public static string OperationCode
		{
			get
			{
				return "ListMin";
			}
		}

		public static string DisplayOperationCode
		{
			get
			{
				return CommonResource.Properties.Resources.Expressions_ListMin;
			}
		}

		public override object Clone()
		{
			return new ListMinFunction(CloneArguments());
		}

		public override object EvaluateList(ExpressionContext context, IEntity[] list, IEntityIconTable entityIconTable)
		{
			// GetValueList evaluates ItemExpression for each entity with the context's evaluator,
			// and ListEvaluator.Min reduces those values to one.
			return ListEvaluator.Min(GetValueList(ItemExpression, list, context.ExpressionEvaluator));
		}

		public override T Accept<T>(IVisitor<T> visitor)
		{
			return visitor.Visit(this);
		}

		public override Expression Copy(params Expression[] args)
		{
			// Uses the arguments as given, without cloning them.
			return new ListMinFunction(args);
		}
	}
}
