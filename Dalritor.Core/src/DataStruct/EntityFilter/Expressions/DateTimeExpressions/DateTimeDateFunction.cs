/*
 * Reduces a date to its date part, declaring a date in and a date out. Optimize first optimizes
 * the argument. It then returns a now-date node as it is, folds a DateTime constant into a
 * midnight constant, or rebuilds this node around the optimized argument.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.Expressions;

using ExpressionType = Dalritor.Core.DataStruct.Editors.Expressions.ExpressionType;
namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
	[LocalizedDisplayName("ExpressionName_DateDate")]
	[LocalizedDescription("ExpressionDescription_DateDate", true)]
	[LocalizedDescriptionList("ExpressionArg_DateDate_1")]
	public class DateTimeDateFunction : DateTimeOneParamFunction
	{
		public DateTimeDateFunction(Expression argument)
			: this(new[] { argument }) { }
		public DateTimeDateFunction(params Expression[] arguments)
			: base(arguments) { }

		public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
			=> ExpressionType.GetDateType(typeContext.Model);

		public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
		{
			switch (i)
			{
				case 0:
					return ExpressionType.GetDateType(typeContext.Model);
				default:
					return base.GetParameterExpressionType(i, typeContext);
			}
		}

		public static string OperationCode => "extractDate";
		public static string DisplayOperationCode => Resources.Expressions_Date;

		public override object Clone()
			=> new DateTimeDateFunction(CloneArguments());

		public override Expression Optimize(EntityTypeContext context)
		{
			// DateTime is the inherited member for the argument, which is why System.DateTime is
			// spelled out below.
			var arg = DateTime.Optimize(context);
			// An optimized now-date node replaces this wrapper entirely instead of being wrapped
			// again.
			if (arg is DateTimeNowDateFunction)
				return arg;
			if (arg is ConstantExpression cons)
			{
				// Folds at optimize time: 17 May 2024 14:30 becomes a constant of 17 May 2024
				// 00:00. A constant holding anything other than a DateTime, including null, falls
				// through to the rebuild.
				if (cons.Value is System.DateTime dt)
					return new ConstantExpression(dt.Date);
			}
			return new DateTimeDateFunction(arg);
		}

		public override T Accept<T>(IVisitor<T> visitor)
			=> visitor.Visit(this);

		public override Expression Copy(params Expression[] args)
			=> new DateTimeDateFunction(args);
	}
}
