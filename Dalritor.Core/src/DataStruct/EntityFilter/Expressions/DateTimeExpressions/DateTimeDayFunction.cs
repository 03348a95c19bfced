/*
 * Declares an integer-valued function node over a single date argument, with Clone, Copy and
 * Accept to duplicate, rebuild and visit it as this type.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

using ExpressionType = Dalritor.Core.DataStruct.Editors.Expressions.ExpressionType;
namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
	[LocalizedDisplayName("ExpressionName_DateDay")]
	[LocalizedDescription("ExpressionDescription_DateDay", true)]
	[LocalizedDescriptionList("ExpressionArg_DateDay_1")]
	public class DateTimeDayFunction : DateTimeOneParamFunction
	{
		public DateTimeDayFunction(Expression argument)
			: this(new[] { argument }) { }
		public DateTimeDayFunction(params Expression[] arguments)
			: base(arguments) { }

		public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
			=> ExpressionType.GetIntType(typeContext.Model);

		/// <summary>
		/// Only index 0 is typed here, as a date; any other index is answered by the base type.
		/// </summary>
		public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
		{
			switch(i) {
				case 0:
					return ExpressionType.GetDateType(typeContext.Model);
				default:
					return base.GetParameterExpressionType(i, typeContext);
			}
		}

		/// <summary>
		/// Fixed code, kept apart from DisplayOperationCode, which comes from the resource
		/// properties.
		/// </summary>
		public static string OperationCode { get { return "day"; } }
		public static string DisplayOperationCode { get { return Resources.Expressions_Day; } }

		public override object Clone()
		{
			// Builds a new node from CloneArguments(), whereas Copy wraps the given arguments
			// unchanged.
			return new DateTimeDayFunction(CloneArguments());
		}

		public override T Accept<T>(IVisitor<T> visitor)
			=> visitor.Visit(this);

		public override Expression Copy(params Expression[] args)
		{
			return new DateTimeDayFunction(args);
		}
	}
}
