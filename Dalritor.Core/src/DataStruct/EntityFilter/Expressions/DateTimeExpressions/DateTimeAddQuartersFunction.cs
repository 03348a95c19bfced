/*
 * Shifts a date by whole quarters. The type methods declare a date result over a date, a number
 * and an optional integer third argument. EvaluateDate supplies the month arithmetic for the base
 * type's hook, and Clone, Copy and Accept duplicate, rebuild and visit the node as this type.
 */
using System;

using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

using ExpressionType = Dalritor.Core.DataStruct.Editors.Expressions.ExpressionType;
namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
	[LocalizedDisplayName("ExpressionName_DateAddQuarters")]
	[LocalizedDescription("ExpressionDescription_DateAddQuarters", true)]
	[LocalizedDescriptionList("ExpressionArg_DateAddQuarters_1", "ExpressionArg_DateAddQuarters_2")]
	public class DateTimeAddQuartersFunction : DateTimeAddBaseFunction
	{
		public DateTimeAddQuartersFunction(Expression argument1, Expression argument2)
		: this(new[] { argument1, argument2 }) { }
		/// <summary>
		/// Three-argument form; GetParameterExpressionType types the third argument as an integer.
		/// </summary>
		public DateTimeAddQuartersFunction(Expression argument1, Expression argument2, Expression argument3)
			: this(new[] { argument1, argument2, argument3 }) { }
		public DateTimeAddQuartersFunction(params Expression[] arguments)
			: base(arguments) { }

		public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
			=> ExpressionType.GetDateType(typeContext.Model);

		public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
		{
			// Indexes 0 to 2 are typed here; any higher index is answered by the base type.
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

		public static string OperationCode { get { return "addQuarters"; } }
		public static string DisplayOperationCode { get { return Resources.Expressions_AddQuarters; } }

		/// <summary>
		/// The interval is truncated toward zero before it is multiplied, so 1.9 adds 3 months and
		/// -2.5 subtracts 6. AddMonths clamps the day, so 30 Nov plus one quarter gives 28 or 29
		/// Feb, and it throws if the result leaves the DateTime range.
		/// </summary>
		public override DateTime EvaluateDate(DateTime fromDate, double interval)
			=> fromDate.AddMonths(3 * (int)interval);

		public override Object Clone()
		{
			return new DateTimeAddQuartersFunction(CloneArguments());
		}

		public override T Accept<T>(IVisitor<T> visitor)
			=> visitor.Visit(this);

		/// <summary>
		/// Unlike Clone, wraps the given arguments as they are, without cloning them.
		/// </summary>
		public override Expression Copy(params Expression[] args)
		{
			return new DateTimeAddQuartersFunction(args);
		}
	}
}
