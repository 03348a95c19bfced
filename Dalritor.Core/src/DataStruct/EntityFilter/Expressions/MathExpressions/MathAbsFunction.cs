/*
 * Represents an absolute-value function node in an entity filter expression tree that takes one
 * numeric argument and yields a number. Optimize folds a constant argument into a new
 * ConstantExpression when its boxed value is decimal, double or int, and passes every other case
 * to the base class. Clone deep-copies the arguments, while Copy wraps the given ones as they are.
 */
using System;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions
{
    [LocalizedDisplayName("ExpressionName_MathAbs")]
    [LocalizedDescription("ExpressionDescription_MathAbs", true)]
    public class MathAbsFunction : MathOneParamFunction
    {
        public MathAbsFunction(Expression argument) : this(new[] {argument})
        {
        }

        public MathAbsFunction(params Expression[] arguments) : base(arguments)
        {
        }

        public override Editors.Expressions.ExpressionType GetExpressionType(EntityTypeContext typeContext,
            IEntityManager entityManager)
        {
            return Editors.Expressions.ExpressionType.GetNumberType(typeContext.Model);
        }

        public override Editors.Expressions.ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            return Editors.Expressions.ExpressionType.GetNumberType(typeContext.Model);
        }

        public static string OperationCode => "abs";

        public static string DisplayOperationCode => Dalritor.Common.Resource.Properties.Resources.Expressions_Abs;

        public override Expression Optimize(EntityTypeContext context)
        {
            // Only a constant argument is folded, so a constant -3.5m becomes
            // ConstantExpression(3.5m). Other boxed types such as long or float, and a null value,
            // fall through to base.Optimize.
            if (Arguments[0] is ConstantExpression constArg)
            {
                var val = constArg.Value;

                if (val is decimal decimalVal)
                {
                    return new ConstantExpression(Math.Abs(decimalVal));
                }

                if (val is double doubleVal)
                {
                    return new ConstantExpression(Math.Abs(doubleVal));
                }

                if (val is int intVal)
                {
                    // Math.Abs throws OverflowException for int.MinValue, so folding that constant
                    // throws instead of producing a node.
                    return new ConstantExpression(Math.Abs(intVal));
                }
            }

            return base.Optimize(context);
        }

        public override object Clone()
        {
            return new MathAbsFunction(CloneArguments());
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            // Because this is typed as MathAbsFunction here, the call binds to the most specific
            // Visit overload that IVisitor<T> offers for it.
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new MathAbsFunction(args);
        }
    }
}
