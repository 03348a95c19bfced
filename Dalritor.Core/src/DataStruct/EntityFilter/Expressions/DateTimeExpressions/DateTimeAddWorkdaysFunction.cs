/*
 * Declares a date-valued function node over a start date and a count, exposed as FromDate and
 * Days. Clone, Copy and Accept duplicate, rebuild and visit it as this type. The count is typed as
 * a general number rather than an integer, so fractional values pass type checking.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

using ExpressionType = Dalritor.Core.DataStruct.Editors.Expressions.ExpressionType;
namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
	[LocalizedDisplayName("ExpressionName_DateAddWorkDays")]
	[LocalizedDescription("ExpressionDescription_DateAddWorkDays", true)]
	[LocalizedDescriptionList("ExpressionArg_DateAddWorkDays_1", "ExpressionArg_DateAddWorkDays_2")]
	public class DateTimeAddWorkdaysFunction : DateTimeTwoParamsFunction
	{
		public DateTimeAddWorkdaysFunction(Expression argument1, Expression argument2)
			: this(new[] { argument1, argument2 }) { }
		public DateTimeAddWorkdaysFunction(params Expression[] arguments)
			: base(arguments) { }

		public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
			=> ExpressionType.GetDateType(typeContext.Model);

		/// <summary>
		/// Only indexes 0 and 1 are typed here; any other index is answered by the base type.
		/// </summary>
		public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
		{
			switch(i) {
				case 0:
					return ExpressionType.GetDateType(typeContext.Model);
				case 1:
					return ExpressionType.GetNumberType(typeContext.Model);
				default:
					return base.GetParameterExpressionType(i, typeContext);
			}
		}

		public Expression FromDate { get { return Arguments[0]; } }
		/// <summary>
		/// Reads the second positional argument; like FromDate, it assumes that two arguments
		/// exist.
		/// </summary>
		public Expression Days { get { return Arguments[1]; } }
		public static string OperationCode { get { return "addWorkDays"; } }
		public static string DisplayOperationCode { get { return Resources.Expressions_AddWorkDays; } }

		public override object Clone()
		{
			return new DateTimeAddWorkdaysFunction(CloneArguments());
		}

		public override T Accept<T>(IVisitor<T> visitor)
			=> visitor.Visit(this);

		/// <summary>
		/// Wraps the passed arguments without cloning; Clone is the path that copies them through
		/// CloneArguments().
		/// </summary>
		public override Expression Copy(params Expression[] args)
		{
			return new DateTimeAddWorkdaysFunction(args);
		}
	}
}
