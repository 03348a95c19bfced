/*
 * Models a strict less-than test between two operand expressions in an entity filter, always typed
 * as Boolean. Optimize folds two constant operands into a Boolean ConstantExpression when their
 * types are recognised, and otherwise hands off to the base class. Clone rebuilds the node from
 * clones of both operands, and Copy builds one from operands supplied in an array.
 */
namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions {
	using System;
	using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
	using Dalritor.Core.Common.Attributes;

	[LocalizedDisplayName("ExpressionName_Less")]
	[LocalizedDescription("ExpressionDescription_Less", true)]
	public class LessOpExpression : OperationExpression {
		internal LessOpExpression() {
		}

		public LessOpExpression(Expression value1, Expression value2) : base(value1, value2) { }

		/// <summary>
		/// Backs Copy: only the first two array elements are used, so an array with fewer than two
		/// throws and any extras are ignored.
		/// </summary>
		private LessOpExpression(params Expression[] values) : base(values[0], values[1]) { }

		public override Editors.Expressions.ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager) {
			return Editors.Expressions.ExpressionType.EntityType(typeContext.Model.GetEntityType("Boolean"));
		}

		#region Из словарей
		
		public static string OperationCode {
			get { return "<"; }
		}

		public static string DisplayOperationCode {
			get { return OperationCode; }
		}

		#endregion

		#region Overrides of Expression
		public override object Clone() {
			return new LessOpExpression((Expression)Value1.Clone(), (Expression)Value2.Clone());
		}

		public override Expression Optimize(EntityTypeContext context) {
			ConstantExpression left;
			if ((left = Value1 as ConstantExpression) != null && Value2 is ConstantExpression) {
				var leftValue = left.Value;
				var rightValue = ((ConstantExpression)Value2).Value;
				// Order matters: a double on either side wins, so int 3 against double 2.5
				// compares 3.0 < 2.5 and folds to false.
				if (leftValue is double || rightValue is double)
					return new ConstantExpression(Convert.ToDouble(leftValue) < Convert.ToDouble(rightValue));
				if (leftValue is decimal || rightValue is decimal)
					return new ConstantExpression(Convert.ToDecimal(leftValue) < Convert.ToDecimal(rightValue));
				// int and DateTime fold only when both sides have that type; an int against a long
				// matches no branch and falls through to base.Optimize.
				if (leftValue is int && rightValue is int)
					return new ConstantExpression(Convert.ToInt32(leftValue) < Convert.ToInt32(rightValue));
				if (leftValue is DateTime && rightValue is DateTime)
					return new ConstantExpression(Convert.ToDateTime(leftValue) < Convert.ToDateTime(rightValue));
			}
			return base.Optimize(context);
		}

		public override T Accept<T>(Dalritor.Core.Expressions.IVisitor<T> visitor) {
			return visitor.Visit(this);
		}

		public override Expression Copy(params Expression[] args) {
			return new LessOpExpression(args);
		}
		#endregion
	}
}
