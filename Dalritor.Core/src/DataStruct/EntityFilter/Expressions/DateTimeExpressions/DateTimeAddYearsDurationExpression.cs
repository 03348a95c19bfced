/*
 * Declares a date-valued function node over a start date and a duration argument typed with the
 * model's years-duration type, exposed as FromDate and Duration. GetParameterExpressionType
 * reports the expected type for each argument index. Clone, Copy and Accept duplicate, rebuild and
 * dispatch the node as this concrete type.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

using ExpressionType = Dalritor.Core.DataStruct.Editors.Expressions.ExpressionType;
namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
	[LocalizedDisplayName("ExpressionName_DateTimeAddYearsDuration")]
	[LocalizedDescription("ExpressionDescription_DateTimeAddYearsDuration", true)]
	[LocalizedDescriptionList("ExpressionArg_DateTimeAddYearsDuration_1", "ExpressionArg_DateTimeAddYearsDuration_2")]
   public class DateTimeAddYearsDurationExpression : DateTimeTwoParamsFunction
	{
		public DateTimeAddYearsDurationExpression(Expression argument1, Expression argument2)
			: this(new[] { argument1, argument2 }) { }
		public DateTimeAddYearsDurationExpression(params Expression[] arguments)
			: base(arguments) { }

		public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
			=> ExpressionType.GetDateType(typeContext.Model);

		/// <summary>
		/// Index 1 uses the years-duration type rather than a plain number or a time span; indexes
		/// beyond 1 defer to the base type.
		/// </summary>
		public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
		{
			switch(i) {
				case 0:
					return ExpressionType.GetDateType(typeContext.Model);
				case 1:
					return ExpressionType.GetYearsDurationType(typeContext.Model);
				default:
					return base.GetParameterExpressionType(i, typeContext);
			}
		}

		public Expression FromDate { get { return Arguments[0]; } }
		/// <summary>
		/// Positional accessors; they assume that at least two arguments are present.
		/// </summary>
		public Expression Duration { get { return Arguments[1]; } }
		public static string OperationCode { get { return "addYearsDuration"; } }
		public static string DisplayOperationCode { get { return Resources.Expressions_AddYearsDuration; } }

		/// <summary>
		/// Builds a new node of the same class from CloneArguments(); Copy differs by taking
		/// arguments supplied by the caller.
		/// </summary>
		public override object Clone()
		{
			return new DateTimeAddYearsDurationExpression(CloneArguments());
		}

		public override T Accept<T>(IVisitor<T> visitor)
			=> visitor.Visit(this);

		public override Expression Copy(params Expression[] args)
		{
			return new DateTimeAddYearsDurationExpression(args);
		}
	}
}
