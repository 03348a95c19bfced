/*
 * Maps a date to 1 January of its year at midnight through the base EvaluateDate hook, declaring a
 * date argument and a date result. Clone, Copy and Accept duplicate, rebuild and visit the node as
 * this type.
 */
using System;

using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

using ExpressionType = Dalritor.Core.DataStruct.Editors.Expressions.ExpressionType;
namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
	[LocalizedDisplayName("ExpressionName_DateFirstDateOfYear")]
	[LocalizedDescription("ExpressionDescription_DateFirstDateOfYear", true)]
	[LocalizedDescriptionList("ExpressionArg_DateBaseDateOfInterval_1")]
	public class DateTimeFirstDateOfYearFunction : DateTimeBaseDateOfIntervalFunction
	{
		public DateTimeFirstDateOfYearFunction(Expression argument)
			: this(new[] { argument }) { }
		public DateTimeFirstDateOfYearFunction(params Expression[] arguments)
			: base(arguments) { }

		public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
			=> ExpressionType.GetDateType(typeContext.Model);

		/// <summary>
		/// Index 0 is a date; other indexes go to the base type.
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
		/// OperationCode is fixed text, while DisplayOperationCode comes from the resource
		/// properties.
		/// </summary>
		public static string OperationCode { get { return "FirstDateOfYear"; } }

		public static string DisplayOperationCode { get { return Resources.Expressions_FirstDateOfYear; } }

		public override Object Clone()
		{
			return new DateTimeFirstDateOfYearFunction(CloneArguments());
		}

		/// <summary>
		/// Only the year survives, so 17 May 2024 14:30 becomes 1 Jan 2024 00:00, with Kind
		/// Unspecified whatever the input's Kind.
		/// </summary>
		public override DateTime EvaluateDate(DateTime date)
		{
			return new DateTime(date.Year, 1, 1, 0, 0, 0);
		}

		public override T Accept<T>(IVisitor<T> visitor)
			=> visitor.Visit(this);

		/// <summary>
		/// Wraps the given arguments without cloning them, unlike Clone.
		/// </summary>
		public override Expression Copy(params Expression[] args)
		{
			return new DateTimeFirstDateOfYearFunction(args);
		}
	}
}
