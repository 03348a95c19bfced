/*
 * Shifts a date by whole years. The type methods declare a date result over a date, a numeric
 * count and an optional integer third argument. EvaluateDate provides the year arithmetic for the
 * base type's hook, and Clone, Copy and Accept duplicate, rebuild and visit the node as this type.
 */
using System;

using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

using ExpressionType = Dalritor.Core.DataStruct.Editors.Expressions.ExpressionType;
namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
	[LocalizedDisplayName("ExpressionName_DateAddYears")]
	[LocalizedDescription("ExpressionDescription_DateAddYears", true)]
	[LocalizedDescriptionList("ExpressionArg_DateAddYears_1", "ExpressionArg_DateAddYears_2")]
	public class DateTimeAddYearsFunction : DateTimeAddBaseFunction
	{
		public DateTimeAddYearsFunction(Expression argument1, Expression argument2)
			: this(new[] { argument1, argument2 }) { }
		public DateTimeAddYearsFunction(Expression argument1, Expression argument2, Expression argument3)
			: this(new[] { argument1, argument2, argument3 }) { }
		public DateTimeAddYearsFunction(params Expression[] arguments)
			: base(arguments) { }

		public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
			=> ExpressionType.GetDateType(typeContext.Model);

		/// <summary>
		/// Same argument typing as the quarter function: date, then number, then integer. Higher
		/// indexes go to the base type.
		/// </summary>
		public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
		{
			switch(i) {
				case 0:
					return ExpressionType.GetDateType(typeContext.Model);
				case 1:
					return ExpressionType.GetNumberType(typeContext.Model);
				case 2:
					return ExpressionType.GetIntType(typeContext.Model);
				default:
					return base.GetParameterExpressionType(i, typeContext);
			}
		}

		public static string OperationCode { get { return "addYears"; } }
		public static string DisplayOperationCode { get { return Resources.Expressions_AddYears; } }

		/// <summary>
		/// The count is truncated toward zero, so 2.8 adds 2 years and -1.5 subtracts 1. AddYears
		/// turns 29 Feb 2024 plus 1 into 28 Feb 2025 and throws if the result leaves the DateTime
		/// range.
		/// </summary>
		public override DateTime EvaluateDate(DateTime fromDate, double interval)
			=> fromDate.AddYears((int)interval);

		public override Object Clone()
		{
			return new DateTimeAddYearsFunction(CloneArguments());
		}

		public override T Accept<T>(IVisitor<T> visitor)
			=> visitor.Visit(this);

		/// <summary>
		/// Reuses the caller's arguments without cloning, unlike Clone.
		/// </summary>
		public override Expression Copy(params Expression[] args)
		{
			return new DateTimeAddYearsFunction(args);
		}
	}
}
