/*
 * Declares an integer-valued function node over two dates, exposed as FromDate and ToDate.
 * GetParameterExpressionType types each argument index. Clone, Copy and Accept duplicate, rebuild
 * and visit the node as this type.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

using ExpressionType = Dalritor.Core.DataStruct.Editors.Expressions.ExpressionType;
namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
	[LocalizedDisplayName("ExpressionName_DateDayCount")]
	[LocalizedDescription("ExpressionDescription_DateDayCount", true)]
	[LocalizedDescriptionList("ExpressionArg_DateDayCount_1", "ExpressionArg_DateDayCount_2")]
	public class DateTimeDayCountFunction : DateTimeTwoParamsFunction
	{
		public DateTimeDayCountFunction(Expression argument1, Expression argument2)
			: this(new[] { argument1, argument2 }) { }
		public DateTimeDayCountFunction(params Expression[] arguments)
			: base(arguments) { }

		/// <summary>
		/// The result is declared as an integer, unlike the span function, which yields a time span
		/// from the same two dates.
		/// </summary>
		public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
			=> ExpressionType.GetIntType(typeContext.Model);

		/// <summary>
		/// Indexes 0 and 1 are both dates; any other index is left to the base type.
		/// </summary>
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

		/// <summary>
		/// These positional accessors assume two arguments, but Copy can build a node with any
		/// argument count, so callers must keep that shape.
		/// </summary>
		public Expression FromDate { get { return Arguments[0]; } }
		public Expression ToDate { get { return Arguments[1]; } }
		public static string OperationCode { get { return "dayCount"; } }
		public static string DisplayOperationCode { get { return Resources.Expressions_DayCount; } }

		public override object Clone()
		{
			return new DateTimeDayCountFunction(CloneArguments());
		}

		public override T Accept<T>(IVisitor<T> visitor)
			=> visitor.Visit(this);

		/// <summary>
		/// Wraps the given arguments without cloning them; Clone goes through CloneArguments()
		/// instead.
		/// </summary>
		public override Expression Copy(params Expression[] args)
		{
			return new DateTimeDayCountFunction(args);
		}
	}
}
