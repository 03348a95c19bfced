/*
 * Models a less-than-or-equal test between two operand expressions in an entity filter, always
 * typed as Boolean. Optimize collapses a pair of constants of a recognised type into a Boolean
 * ConstantExpression and leaves every other case to the base class. Clone rebuilds the node from
 * clones of both operands, and Copy takes new operands from an array.
 */
namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions {
	using System;
	using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
	using Dalritor.Core.Common.Attributes;

	[LocalizedDisplayName("ExpressionName_LessOrEqual")]
	[LocalizedDescription("ExpressionDescription_LessOrEqual", true)]
	public class LessOrEqualOpExpression : OperationExpression {
		internal LessOrEqualOpExpression() {
		}

		public LessOrEqualOpExpression(Expression value1, Expression value2) : base(value1, value2) { }

		/// <summary>
		/// Reached through Copy; it indexes values[0] and values[1] directly, so the array must
		/// hold at least two operands.
		/// </summary>
		private LessOrEqualOpExpression(params Expression[] values) : base(values[0], values[1]) { }

		public override Editors.Expressions.ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager) {
			return Editors.Expressions.ExpressionType.EntityType(typeContext.Model.GetEntityType("Boolean"));
		}

		#region Из словарей
		
		public static string OperationCode {
			get { return "<="; }
		}

		public static string DisplayOperationCode {
			get { return OperationCode; }
		}

		#endregion

		#region Overrides of Expression
		public override object Clone() {
			return new LessOrEqualOpExpression((Expression)Value1.Clone(), (Expression)Value2.Clone());
		}

		public override Expression Optimize(EntityTypeContext context) {
			ConstantExpression left;
			// Folding needs both operands to be ConstantExpression; any non-constant operand on
			// either side goes straight to base.Optimize.
			if ((left = Value1 as ConstantExpression) != null && Value2 is ConstantExpression) {
				var leftValue = left.Value;
				var rightValue = ((ConstantExpression)Value2).Value;
				// Equal values fold to true here: double 2.0 and decimal 2 take the double branch
				// first and give 2.0 <= 2.0, true.
				if (leftValue is double || rightValue is double)
					return new ConstantExpression(Convert.ToDouble(leftValue) <= Convert.ToDouble(rightValue));
				if (leftValue is decimal || rightValue is decimal)
					return new ConstantExpression(Convert.ToDecimal(leftValue) <= Convert.ToDecimal(rightValue));
				// An int paired with a DateTime or a string hits no branch and falls through.
				if (leftValue is int && rightValue is int)
					return new ConstantExpression(Convert.ToInt32(leftValue) <= Convert.ToInt32(rightValue));
				if (leftValue is DateTime && rightValue is DateTime)
					return new ConstantExpression(Convert.ToDateTime(leftValue) <= Convert.ToDateTime(rightValue));
			}
			return base.Optimize(context);
		}

		public override T Accept<T>(Dalritor.Core.Expressions.IVisitor<T> visitor) {
			return visitor.Visit(this);
		}

		public override Expression Copy(params Expression[] args) {
			return new LessOrEqualOpExpression(args);
		}
		#endregion
	}
}
