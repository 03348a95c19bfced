/*
 * Models an inequality test between two operand expressions in an entity filter, typed as Boolean.
 * Unlike the ordering comparisons, Optimize folds any two constant operands regardless of value
 * type. It asks EntityHelper first, falls back to comparing the constant expressions themselves,
 * and then negates the outcome.
 */
namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions {
	using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
	using Dalritor.Core.Common.Attributes;
	using Dalritor.Core.DataStruct.Helpers;

	[LocalizedDisplayName("ExpressionName_NotEqual")]
	[LocalizedDescription("ExpressionDescription_NotEqual", true)]
	public class NotEqualOpExpression : OperationExpression {

		internal NotEqualOpExpression() {
		}

		public NotEqualOpExpression(Expression value1, Expression value2) : base(value1, value2) { }

		/// <summary>
		/// Chains to the public two-operand constructor; Copy uses it, and the array needs at least
		/// two elements.
		/// </summary>
		private NotEqualOpExpression(params Expression[] values) : this(values[0], values[1]) { }



		public override Editors.Expressions.ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager) {
			return Editors.Expressions.ExpressionType.EntityType(typeContext.Model.GetEntityType("Boolean"));
		}

		#region Из словарей
		
		public static string OperationCode {
			get { return "<>"; }
		}

		public static string DisplayOperationCode {
			get { return OperationCode; }
		}

		#endregion

		#region Overrides of Expression

		public override object Clone() {
			return new NotEqualOpExpression((Expression)Value1.Clone(), (Expression)Value2.Clone());
		}

		public override Expression Optimize(EntityTypeContext context) {
			ConstantExpression left;
			if ((left = Value1 as ConstantExpression) != null) {
				ConstantExpression right;
				if ((right = Value2 as ConstantExpression) != null) {
					// A non-null result from EqualsIfEntities settles the answer and is inverted;
					// null means the helper gave no verdict, so ConstantExpression.Equals on the
					// two nodes decides instead.
					var result = EntityHelper.EqualsIfEntities(left.Value, right.Value);
					return result == null ? new ConstantExpression(!left.Equals(right)) : new ConstantExpression(!result.Value);
				}
			}
			return base.Optimize(context);
		}

		public override T Accept<T>(Dalritor.Core.Expressions.IVisitor<T> visitor) {
			return visitor.Visit(this);
		}

		public override Expression Copy(params Expression[] args) {
			return new NotEqualOpExpression(args);
		}
		#endregion
	}
}
