/*
 * Declares a date-valued function node over a date and a time-span argument. FromDate and
 * TimeInterval expose the two positional arguments. Clone, Copy and Accept let the node be
 * duplicated, rebuilt and visited as this type.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

using ExpressionType = Dalritor.Core.DataStruct.Editors.Expressions.ExpressionType;
namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
	[LocalizedDisplayName("ExpressionName_DateAddTimeInterval")]
	[LocalizedDescription("ExpressionDescription_DateAddTimeInterval", true)]
	[LocalizedDescriptionList("ExpressionArg_DateAddTimeInterval_1", "ExpressionArg_DateAddTimeInterval_2")]
	public class DateTimeAddTimeIntervalFunction : DateTimeTwoParamsFunction
	{
		public DateTimeAddTimeIntervalFunction(Expression argument1, Expression argument2)
			: this(new[] { argument1, argument2 }) { }
		public DateTimeAddTimeIntervalFunction(params Expression[] arguments)
			: base(arguments) { }

		public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
			=> ExpressionType.GetDateType(typeContext.Model);

		/// <summary>
		/// Index 0 must be a date and index 1 a time span; other indexes fall back to the base
		/// type's answer.
		/// </summary>
		public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
		{
			switch(i) {
				case 0:
					return ExpressionType.GetDateType(typeContext.Model);
				case 1:
					return ExpressionType.GetTimeSpanType(typeContext.Model);
				default:
					return base.GetParameterExpressionType(i, typeContext);
			}
		}

		/// <summary>
		/// Both accessors read Arguments by position, so they assume that at least two arguments
		/// were passed to the params constructor.
		/// </summary>
		public Expression FromDate { get { return Arguments[0]; } }
		public Expression TimeInterval { get { return Arguments[1]; } }
		/// <summary>
		/// Fixed code, kept apart from DisplayOperationCode, which is read from the resource
		/// properties.
		/// </summary>
		public static string OperationCode { get { return "addTimeInterval"; } }
		public static string DisplayOperationCode { get { return Resources.Expressions_AddTimeInterval; } }

		/// <summary>
		/// Passes CloneArguments() into a new node; Copy below instead wraps the caller's arguments
		/// directly.
		/// </summary>
		public override object Clone()
		{
			return new DateTimeAddTimeIntervalFunction(CloneArguments());
		}

		public override T Accept<T>(IVisitor<T> visitor)
			=> visitor.Visit(this);

		public override Expression Copy(params Expression[] args)
		{
			return new DateTimeAddTimeIntervalFunction(args);
		}
	}
}
