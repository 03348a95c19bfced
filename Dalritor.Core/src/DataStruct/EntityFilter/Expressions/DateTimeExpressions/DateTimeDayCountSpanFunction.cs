/*
 * Declares a function node that takes two dates and yields the model's time-span type. FromDate
 * and ToDate are its positional accessors. Clone, Copy and Accept duplicate, rebuild and visit the
 * node as this type.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

using ExpressionType = Dalritor.Core.DataStruct.Editors.Expressions.ExpressionType;
namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
	/// <summary>
	/// Reuses the ExpressionArg_DateDayCount argument keys, so this function and the day count
	/// function show the same argument descriptions.
	/// </summary>
	[LocalizedDisplayName("ExpressionName_DateDayCountSpan")]
	[LocalizedDescription("ExpressionDescription_DateDayCountSpan", true)]
	[LocalizedDescriptionList("ExpressionArg_DateDayCount_1", "ExpressionArg_DateDayCount_2")]
	public class DateTimeDayCountSpanFunction : DateTimeTwoParamsFunction
	{
		public DateTimeDayCountSpanFunction(Expression argument1, Expression argument2)
			: this(new[] { argument1, argument2 }) { }
		public DateTimeDayCountSpanFunction(params Expression[] arguments)
			: base(arguments) { }

		/// <summary>
		/// Same inputs as the day count function, but with a time-span result instead of an
		/// integer.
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

		/// <summary>
		/// Both accessors read Arguments by position and assume two entries.
		/// </summary>
		public Expression FromDate { get { return Arguments[0]; } }
		public Expression ToDate { get { return Arguments[1]; } }
		public static string OperationCode { get { return "dayCountSpan"; } }
		public static string DisplayOperationCode { get { return Resources.Expressions_DayCountSpan; } }

		public override object Clone()
		{
			return new DateTimeDayCountSpanFunction(CloneArguments());
		}

		public override T Accept<T>(IVisitor<T> visitor)
			=> visitor.Visit(this);

		/// <summary>
		/// Wraps the caller's arguments without cloning; use Clone for a copy with cloned
		/// arguments.
		/// </summary>
		public override Expression Copy(params Expression[] args)
		{
			return new DateTimeDayCountSpanFunction(args);
		}
	}
}
