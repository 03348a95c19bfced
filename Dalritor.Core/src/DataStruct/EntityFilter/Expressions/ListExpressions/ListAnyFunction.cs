using System.Linq;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;
using CommonResource = Dalritor.Common.Resource;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions
{
	/// <summary>
	/// True when the item expression is true for at least one list element; an element whose value is null counts with the default expression's value.
	/// </summary>
	[LocalizedDisplayName("ExpressionName_ListAny")]
	[LocalizedDescription("ExpressionDescription_ListAny", true)]
	public class ListAnyFunction : ListBaseTripleFunction
	{
		public ListAnyFunction(params Expression[] arguments) : base(arguments)
		{
		}

		public ListAnyFunction(Expression list, Expression item, Expression defaultExpression) : this(new[]
		{
			list,
			item,
			defaultExpression
		})
		{
		}

		public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
		{
			return ExpressionType.GetBooleanType(typeContext.Model);
		}

		/// <summary>
		/// Both the item (1) and the default (2) must be booleans; the list slot is typed by the
		/// base.
		/// </summary>
		public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
		{
			if (i == 1 || i == 2)
			{
				return ExpressionType.GetBooleanType(typeContext.Model);
			}
			return base.GetParameterExpressionType(i, typeContext);
		}

		public static string OperationCode
		{
			get
			{
				return "ListAny";
			}
		}

		public static string DisplayOperationCode
		{
			get
			{
				return CommonResource.Properties.Resources.Expressions_Any;
			}
		}

		public override object Clone()
		{
			return new ListAnyFunction(CloneArguments());
		}

		/// <summary>
		/// An empty list gives false.
		/// </summary>
		public override object EvaluateList(ExpressionContext context, IEntity[] list, IEntityIconTable entityIconTable)
		{
			var values = GetValueList(ItemExpression, list, context.ExpressionEvaluator);
			if (values.Any(value => value == null))
			{
				var defaultValue = context.ExpressionEvaluator.Evaluate(context, DefaultExpression);
				values = values.Select(value => value ?? defaultValue).ToList();
			}

			return values.Any(value => value is bool && (bool)value);
		}

		public override T Accept<T>(IVisitor<T> visitor)
		{
			return visitor.Visit(this);
		}

		public override Expression Copy(params Expression[] args)
		{
			return new ListAnyFunction(args);
		}
	}
}
