/*
 * Models a strict greater-than test between two operand expressions in an entity filter, reporting
 * Boolean as its type. Optimize replaces two constant operands of a known type with the
 * precomputed Boolean result, and otherwise delegates to the base class. Accept routes a visitor
 * to its Visit overload for this node.
 */
namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions {
	using System;
	using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
	using Dalritor.Core.Common.Attributes;

	[LocalizedDisplayName("ExpressionName_More")]
	[LocalizedDescription("ExpressionDescription_More", true)]
	public class MoreOpExpression : OperationExpression {
		internal MoreOpExpression() {
		}

		public MoreOpExpression(Expression value1, Expression value2) : base(value1, value2) { }

		/// <summary>
		/// Within this class only Copy calls this; the operands come from the first two array
		/// slots.
		/// </summary>
		private MoreOpExpression(params Expression[] values) : base(values[0], values[1]) { }

		public override Editors.Expressions.ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager) {
			return Editors.Expressions.ExpressionType.EntityType(typeContext.Model.GetEntityType("Boolean"));
		}

		#region Из словарей
		
		public static string OperationCode {
			get { return ">"; }
		}

		public static string DisplayOperationCode {
			get { return OperationCode; }
		}

		#endregion

		#region Overrides of Expression
		public override object Clone() {
			return new MoreOpExpression((Expression)Value1.Clone(), (Expression)Value2.Clone());
		}

		public override Expression Optimize(EntityTypeContext context) {
			ConstantExpression left;
			if ((left = Value1 as ConstantExpression) != null && Value2 is ConstantExpression) {
				var leftValue = left.Value;
				var rightValue = ((ConstantExpression)Value2).Value;
				// Mixed numerics convert to the first matching type: decimal 5 against int 4 skips
				// the double check and compares 5m > 4m, which is true.
				if (leftValue is double || rightValue is double)
					return new ConstantExpression(Convert.ToDouble(leftValue) > Convert.ToDouble(rightValue));
				if (leftValue is decimal || rightValue is decimal)
					return new ConstantExpression(Convert.ToDecimal(leftValue) > Convert.ToDecimal(rightValue));
				if (leftValue is int && rightValue is int)
					return new ConstantExpression(Convert.ToInt32(leftValue) > Convert.ToInt32(rightValue));
				// A DateTime folds only against another DateTime; the later instant is the greater
				// one.
				if (leftValue is DateTime && rightValue is DateTime)
					return new ConstantExpression(Convert.ToDateTime(leftValue) > Convert.ToDateTime(rightValue));
			}
			// Anything not folded above, including non-constant operands, is left to the base
			// implementation.
			return base.Optimize(context);
		}

		public override T Accept<T>(Dalritor.Core.Expressions.IVisitor<T> visitor) {
			return visitor.Visit(this);
		}

		public override Expression Copy(params Expression[] args) {
			return new MoreOpExpression(args);
		}
		#endregion
	}
}
