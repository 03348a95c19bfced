/*
 * Declares a function node that takes two dates and yields the model's time-span type, with
 * FromDate and ToDate reading the arguments by position. GetParameterExpressionType reports a date
 * for both indexes. Clone, Copy and Accept duplicate, rebuild and visit the node as this type.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

using ExpressionType = Dalritor.Core.DataStruct.Editors.Expressions.ExpressionType;
namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
	[LocalizedDisplayName("ExpressionName_DateTimeDif")]
	[LocalizedDescription("ExpressionDescription_DateTimeDif", true)]
	[LocalizedDescriptionList("ExpressionArg_DateTimeDif_1", "ExpressionArg_DateTimeDif_2")]
	public class DateTimeDifferenceFunction : DateTimeTwoParamsFunction
	{
		public DateTimeDifferenceFunction(Expression argument1, Expression argument2)
		: this(new[] { argument1, argument2 }) { }
		public DateTimeDifferenceFunction(params Expression[] arguments)
			: base(arguments) { }

		/// <summary>
		/// Same result type and argument types as the day count span function; in this code the two
		/// differ only in their codes, display names and resource keys.
		/// </summary>
		public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
			=> ExpressionType.GetTimeSpanType(typeContext.Model);

		public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
		{
			switch(i) {
				case 0:
					return ExpressionType.GetDateType(typeContext.Model);
				case 1:
					return ExpressionType.GetDateType(typeContext.Model);
				default:
					return base.GetParameterExpressionType(i, typeContext);
			}
		}

		public static string OperationCode { get { return "dateDifference"; } }
		public static string DisplayOperationCode { get { return Resources.Expressions_DateDifference; } }

		/// <summary>
		/// These accessors assume that at least two arguments are present.
		/// </summary>
		public Expression FromDate { get { return Arguments[0]; } }
		public Expression ToDate { get { return Arguments[1]; } }

		public override object Clone()
		{
			return new DateTimeDifferenceFunction(CloneArguments());
		}

		public override T Accept<T>(IVisitor<T> visitor)
			=> visitor.Visit(this);

		/// <summary>
		/// Reuses the given arguments as they are; Clone is the path through CloneArguments().
		/// </summary>
		public override Expression Copy(params Expression[] args)
		{
			return new DateTimeDifferenceFunction(args);
		}
	}
}
