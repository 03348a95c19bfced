/*
 * Represents an n-ary logical OR node with boolean operands and result, using OR as its SQL
 * operator code. Optimize first optimizes every operand and returns true if any of them is a
 * constant true. Otherwise it strips constant false operands, collapsing the node to a single
 * operand or to a constant false when few remain.
 */
using System.Linq;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.Expressions;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions
{
    [LocalizedDisplayName("ExpressionName_MultyOr")]
    [LocalizedDescription("ExpressionDescription_MultyOr", true)]
	public class MultyOrExpression : MultyExpression
	{
		public MultyOrExpression(params Expression[] operands) : base(operands) {}

        public static string DisplayOperationCode => Resources.Expressions_Or;

        public static string OperationCode => "MultyOrOp";

        public override string SystemOpCode => OperationCode;

        protected internal override string DisplayOpCode => DisplayOperationCode;

        protected internal override string SqlOpCode => "OR";

        public override Editors.Expressions.ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
		{
            return Editors.Expressions.ExpressionType.GetBooleanType(typeContext.Model);
		}

        public override Editors.Expressions.ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
		{
            return Editors.Expressions.ExpressionType.GetBooleanType(typeContext.Model);
		}

        public override object Clone()
        {
            return new MultyOrExpression(
                OperandList
                    .Select(operand => (Expression) operand.Clone())
                    .ToArray());
        }

        public override Expression Optimize(EntityTypeContext context)
        {
            var expr = new MultyOrExpression(OperandList.Select(it => it.Optimize(context)).ToArray());
            // A constant true among the optimized operands makes the whole OR true, so OR(x, true)
            // folds to true.
            if (expr.OperandList
                .OfType<ConstantExpression>()
                .Where(constExpr => constExpr.Value is bool)
                .Any(constExpr => (bool) constExpr.Value))
            {
                return new ConstantExpression(true);
            }

            // Every bool constant left at this point is false, so all of them are dropped while
            // non-bool constants stay. Because expr maps operands one to one, a shorter result
            // means something was dropped.
            var orClone = expr.OperandList.Where(it => !(it is ConstantExpression constant && constant.Value is bool)).ToArray();
            if (orClone.Length < OperandList.Count)
            {
                // If operands were dropped, one survivor replaces the OR, none yields false, and
                // several build a new OR. So OR(x, false) gives x, OR(false, false) gives false
                // and OR(x, false, y) gives OR(x, y).
                if (orClone.OnlyOne())
                {
                    return orClone.First();
                }

                if (!orClone.Any())
                {
                    return new ConstantExpression(false);
                }

                return new MultyOrExpression(orClone);
            }

            // If nothing was dropped and there is only one operand, the OR is unwrapped to this
            // expression's lone operand.
            if (expr.OperandList.Count == 1)
            {
                return OperandList.First();
            }

            return expr;
        }

		public override T Accept<T>(IVisitor<T> visitor)
		{
			return visitor.Visit(this);
		}

        public override Expression Copy(params Expression[] args)
        {
            return new MultyOrExpression(args);
        }
    }
}
