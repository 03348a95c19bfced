/*
 * Maps a date to the first day of its calendar quarter at midnight through the base EvaluateDate
 * hook, declaring a date argument and a date result. Clone, Copy and Accept duplicate, rebuild and
 * visit the node as this type.
 */
using System;

using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

using ExpressionType = Dalritor.Core.DataStruct.Editors.Expressions.ExpressionType;
namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
	[LocalizedDisplayName("ExpressionName_DateFirstDateOfQuarter")]
	[LocalizedDescription("ExpressionDescription_DateFirstDateOfQuarter", true)]
	[LocalizedDescriptionList("ExpressionArg_DateBaseDateOfInterval_1")]
	public class DateTimeFirstDateOfQuarterFunction : DateTimeBaseDateOfIntervalFunction
	{
		public DateTimeFirstDateOfQuarterFunction(Expression argument)
			: this(new[] { argument }) { }
		public DateTimeFirstDateOfQuarterFunction(params Expression[] arguments)
			: base(arguments) { }

		public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
			=> ExpressionType.GetDateType(typeContext.Model);

		/// <summary>
		/// Only index 0 is typed, as a date; other indexes go to the base type.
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

		public static string OperationCode { get { return "FirstDateOfQuarter"; } }

		public static string DisplayOperationCode { get { return Resources.Expressions_FirstDateOfQuarter; } }

		public override Object Clone()
		{
			return new DateTimeFirstDateOfQuarterFunction(CloneArguments());
		}

		/// <summary>
		/// Integer division groups months into quarters. Month 8 gives (8-1)/3 = 2, times 3 is 6,
		/// plus 1 is 7, so 20 Aug becomes 1 Jul 00:00. Months 1-3, 4-6, 7-9 and 10-12 map to months
		/// 1, 4, 7 and 10. The result's Kind is Unspecified.
		/// </summary>
		public override DateTime EvaluateDate(DateTime date)
		{
			return new DateTime(date.Year, (date.Month - 1) / 3 * 3 + 1, 1, 0, 0, 0);
		}

		public override T Accept<T>(IVisitor<T> visitor)
			=> visitor.Visit(this);

		public override Expression Copy(params Expression[] args)
		{
			return new DateTimeFirstDateOfQuarterFunction(args);
		}
	}
}
