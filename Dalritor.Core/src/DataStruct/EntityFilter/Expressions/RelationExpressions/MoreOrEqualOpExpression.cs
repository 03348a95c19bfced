/*
 * Models a greater-than-or-equal test between two operand expressions in an entity filter, whose
 * type is always Boolean. When both operands are constants of a supported type, Optimize evaluates
 * the comparison at once and returns it as a ConstantExpression; otherwise the base class
 * optimizes it. Clone rebuilds the node from clones of both operands, and Copy reuses operands
 * passed as an array.
 */
namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions {
	using System;
	using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
	using Dalritor.Core.Common.Attributes;

	[LocalizedDisplayName("ExpressionName_MoreOrEqual")]
	[LocalizedDescription("ExpressionDescription_MoreOrEqual", true)]
	public class MoreOrEqualOpExpression : OperationExpression {
		internal MoreOrEqualOpExpression() {
		}

		public MoreOrEqualOpExpression(Expression value1, Expression value2) : base(value1, value2) { }

		/// <summary>
		/// Serves Copy with operands taken from values[0] and values[1]; a shorter array throws.
		/// </summary>
		private MoreOrEqualOpExpression(params Expression[] values) : base(values[0], values[1]) { }

		public override Editors.Expressions.ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager) {
			return Editors.Expressions.ExpressionType.EntityType(typeContext.Model.GetEntityType("Boolean"));
		}

		#region Из словарей
		
		public static string OperationCode {
			get { return ">="; }
		}

		public static string DisplayOperationCode {
			get { return OperationCode; }
		}

		#endregion

		#region Overrides of Expression
		public override object Clone() {
			return new MoreOrEqualOpExpression((Expression)Value1.Clone(), (Expression)Value2.Clone());
		}

		public override Expression Optimize(EntityTypeContext context) {
			ConstantExpression left;
			if ((left = Value1 as ConstantExpression) != null && Value2 is ConstantExpression) {
				var leftValue = left.Value;
				var rightValue = ((ConstantExpression)Value2).Value;
				// double is tested before decimal, so int 7 against double 7.5 compares 7.0 >= 7.5
				// and folds to false.
				if (leftValue is double || rightValue is double)
					return new ConstantExpression(Convert.ToDouble(leftValue) >= Convert.ToDouble(rightValue));
				if (leftValue is decimal || rightValue is decimal)
					return new ConstantExpression(Convert.ToDecimal(leftValue) >= Convert.ToDecimal(rightValue));
				// Two ints compare exactly; one int with one long fits no branch and is not folded
				// here.
				if (leftValue is int && rightValue is int)
					return new ConstantExpression(Convert.ToInt32(leftValue) >= Convert.ToInt32(rightValue));
				if (leftValue is DateTime && rightValue is DateTime)
					return new ConstantExpression(Convert.ToDateTime(leftValue) >= Convert.ToDateTime(rightValue));
			}
			return base.Optimize(context);
		}

		public override T Accept<T>(Dalritor.Core.Expressions.IVisitor<T> visitor) {
			return visitor.Visit(this);
		}

		public override Expression Copy(params Expression[] args) {
			return new MoreOrEqualOpExpression(args);
		}
		#endregion
	}
}
