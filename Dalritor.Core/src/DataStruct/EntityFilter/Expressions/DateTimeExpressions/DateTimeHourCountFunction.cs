/*
 * Declares an integer-valued function node over two dates, FromDate and ToDate, which
 * GetParameterExpressionType types as date and date. Clone, Copy and Accept duplicate, rebuild and
 * visit the node as this type.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

using ExpressionType = Dalritor.Core.DataStruct.Editors.Expressions.ExpressionType;
namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
	[LocalizedDisplayName("ExpressionName_DateHourCount")]
	[LocalizedDescription("ExpressionDescription_DateHourCount", true)]
	[LocalizedDescriptionList("ExpressionArg_DateHourCount_1", "ExpressionArg_DateHourCount_2")]
	public class DateTimeHourCountFunction : DateTimeTwoParamsFunction
	{
		public DateTimeHourCountFunction(Expression argument1, Expression argument2)
			: this(new[] { argument1, argument2 }) { }
		public DateTimeHourCountFunction(params Expression[] arguments)
			: base(arguments) { }

		/// <summary>
		/// The result is an integer, as in the day count function, whereas the span and difference
		/// functions over two dates return a time span.
		/// </summary>
		public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
			=> ExpressionType.GetIntType(typeContext.Model);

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
		/// Positional accessors that assume two arguments are present.
		/// </summary>
		public Expression FromDate { get { return Arguments[0]; } }
		public Expression ToDate { get { return Arguments[1]; } }
		/// <summary>
		/// Fixed code, independent of DisplayOperationCode, which is read from resources.
		/// </summary>
		public static string OperationCode { get { return "hourCount"; } }
		public static string DisplayOperationCode { get { return Resources.Expressions_HourCount; } }

		public override object Clone()
		{
			// Builds a new node from CloneArguments(); Copy below takes the caller's arguments
			// unchanged.
			return new DateTimeHourCountFunction(CloneArguments());
		}

		public override T Accept<T>(IVisitor<T> visitor)
			=> visitor.Visit(this);

		public override Expression Copy(params Expression[] args)
		{
			return new DateTimeHourCountFunction(args);
		}
	}
}
