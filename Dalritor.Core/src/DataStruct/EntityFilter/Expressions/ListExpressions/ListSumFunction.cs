/*
 * Reduces a list to a number through its number-function base and returns the number that base
 * passes in, unchanged. It takes list, item and default arguments, and the result and both the
 * item and default slots use the model's number type.
 */
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.Expressions;
using Dalritor.Core.Helpers;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Extensions;
using CommonResource = Dalritor.Common.Resource;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions
{
	[LocalizedDisplayName("ExpressionName_ListSum")]
	[LocalizedDescription("ExpressionDescription_ListSum", true)]
	public class ListSumFunction : ListBaseNumberFunction
	{
		public ListSumFunction(params Expression[] arguments) : base(arguments)
		{
		}

		/// <summary>
		/// Argument order is list, item, default.
		/// </summary>
		public ListSumFunction(Expression list, Expression item, Expression defaultExpression) : this(new[]
		{
			list,
			item,
			defaultExpression
		})
		{
		}

		public override Editors.Expressions.ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
		{
			return Editors.Expressions.ExpressionType.GetNumberType(typeContext.Model);
		}

		public override Editors.Expressions.ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
		{
			// Slots 1 and 2, the item and default expressions, must be numbers; slot 0 falls back
			// to the base rule.
			if (i == 1 || i == 2)
			{
				return Editors.Expressions.ExpressionType.GetNumberType(typeContext.Model);
			}
			return base.GetParameterExpressionType(i, typeContext);
		}

		public static string OperationCode
		{
			get
			{
				return "ListSum";
			}
		}

		public static string DisplayOperationCode
		{
			get
			{
				return CommonResource.Properties.Resources.Expressions_Sum;
			}
		}

		public override object Clone()
		{
			return new ListSumFunction(CloneArguments());
		}

		protected override object EvaluateNumber(object number, int count)
		{
			// Returns number as given and ignores count. Example: number 12 with count 4 gives 12.
			return number;
		}

		public override T Accept<T>(IVisitor<T> visitor)
		{
			return visitor.Visit(this);
		}

		public override Expression Copy(params Expression[] args)
		{
			// Uses the arguments as given, without cloning them.
			return new ListSumFunction(args);
		}
	}
}
