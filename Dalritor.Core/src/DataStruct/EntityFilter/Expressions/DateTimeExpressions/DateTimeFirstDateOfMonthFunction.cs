/*
 * Maps a date to the first day of its month at midnight through the base EvaluateDate hook, and
 * declares a date in and a date out for type checking. Clone, Copy and Accept duplicate, rebuild
 * and visit the node as this type.
 */
using System;

using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

using ExpressionType = Dalritor.Core.DataStruct.Editors.Expressions.ExpressionType;
namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
	[LocalizedDisplayName("ExpressionName_DateFirstDateOfMonth")]
	[LocalizedDescription("ExpressionDescription_DateFirstDateOfMonth", true)]
	[LocalizedDescriptionList("ExpressionArg_DateBaseDateOfInterval_1")]
	public class DateTimeFirstDateOfMonthFunction : DateTimeBaseDateOfIntervalFunction
	{
		public DateTimeFirstDateOfMonthFunction(Expression argument)
			: this(new[] { argument }) { }
		public DateTimeFirstDateOfMonthFunction(params Expression[] arguments)
			: base(arguments) { }

		public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
			=> ExpressionType.GetDateType(typeContext.Model);

		/// <summary>
		/// Only index 0 is typed here, as a date.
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

		public static string OperationCode { get { return "FirstDateOfMonth"; } }

		public static string DisplayOperationCode { get { return Resources.Expressions_FirstDateOfMonth; } }

		public override Object Clone()
		{
			return new DateTimeFirstDateOfMonthFunction(CloneArguments());
		}

		/// <summary>
		/// Keeps the year and month and resets the rest, so 17 May 2024 14:30 becomes 1 May 2024
		/// 00:00. Day 1 is valid in every month, and the constructor gives Kind Unspecified
		/// whatever the input's Kind.
		/// </summary>
		public override DateTime EvaluateDate(DateTime date)
		{
			return new DateTime(date.Year, date.Month, 1, 0, 0, 0);
		}

		public override T Accept<T>(IVisitor<T> visitor)
			=> visitor.Visit(this);

		public override Expression Copy(params Expression[] args)
		{
			return new DateTimeFirstDateOfMonthFunction(args);
		}
	}
}
