using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;
using CommonResource = Dalritor.Common.Resource;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions
{
	/// <summary>
	/// Evaluates to the average of the item expression over the list, with a default expression
	/// as the third argument.
	/// </summary>
	[LocalizedDisplayName("ExpressionName_ListAverage")]
	[LocalizedDescription("ExpressionDescription_ListAverage", true)]
	public class ListAverageFunction : ListBaseNumberFunction
	{
		public ListAverageFunction(params Expression[] arguments) : base(arguments)
		{
		}

		public ListAverageFunction(Expression list, Expression item, Expression defaultExpression) : this(new[]
		{
			list,
			item,
			defaultExpression
		})
		{
		}

		public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
		{
			return ExpressionType.GetNumberType(typeContext.Model);
		}

		public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
		{
			if (i == 1 || i == 2)
			{
				return ExpressionType.GetNumberType(typeContext.Model);
			}
			return base.GetParameterExpressionType(i, typeContext);
		}

		public static string OperationCode
		{
			get
			{
				return "ListAverage";
			}
		}

		public static string DisplayOperationCode
		{
			get
			{
				return CommonResource.Properties.Resources.Expressions_Average;
			}
		}

		public override object Clone()
		{
			return new ListAverageFunction(CloneArguments());
		}

		/// <summary>
		/// An empty list has no average and gives null; an int sum is divided as a double.
		/// </summary>
		protected override object EvaluateNumber(object number, int count)
		{
			if (count == 0)
			{
				return null;
			}

			if (number is decimal decimalNumber)
			{
				return decimalNumber / count;
			}

			return System.Convert.ToDouble(number) / count;
		}

		public override T Accept<T>(IVisitor<T> visitor)
		{
			return visitor.Visit(this);
		}

		public override Expression Copy(params Expression[] args)
		{
			return new ListAverageFunction(args);
		}
	}
}
