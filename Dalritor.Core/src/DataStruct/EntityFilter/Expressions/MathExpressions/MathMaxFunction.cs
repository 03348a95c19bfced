/*
 * Represents a two-argument maximum over numbers or dates in an entity filter expression tree. The
 * result type and each parameter type are the union of the model's number and date types. Optimize
 * folds the pair when both arguments are constants, choosing a numeric width from the boxed types,
 * and sends anything it cannot fold to base.Optimize.
 */
using System;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions
{
    [LocalizedDisplayName("ExpressionName_MathMax")]
    [LocalizedDescription("ExpressionDescription_MathMax", true)]
    public class MathMaxFunction : MathTwoParamsFunction
    {
        public MathMaxFunction(Expression argument1, Expression argument2) : this(new[] {argument1, argument2})
        {
        }

        public MathMaxFunction(params Expression[] arguments) : base(arguments)
        {
        }

        public override Editors.Expressions.ExpressionType GetExpressionType(EntityTypeContext typeContext,
            IEntityManager entityManager)
        {
            return Editors.Expressions.ExpressionType.GetNumberType(typeContext.Model) |
                   Editors.Expressions.ExpressionType.GetDateType(typeContext.Model);
        }

        public override Editors.Expressions.ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            return Editors.Expressions.ExpressionType.GetNumberType(typeContext.Model) |
                   Editors.Expressions.ExpressionType.GetDateType(typeContext.Model);
        }

        public static string OperationCode => "max2";

        public static string DisplayOperationCode => Dalritor.Common.Resource.Properties.Resources.Expressions_Max;

        public override Expression Optimize(EntityTypeContext context)
        {
            if (Arguments[0] is ConstantExpression constArg1 && Arguments[1] is ConstantExpression constArg2)
            {
                var val1 = constArg1.Value;
                var val2 = constArg2.Value;

                // Promotion order is double, then decimal, then int. If either side is double,
                // both are converted to double, so max(2, 3.5) folds to the double 3.5, and an int
                // paired with a decimal folds as decimal.
                if (val1 is double || val2 is double)
                {
                    return new ConstantExpression(Math.Max(Convert.ToDouble(val1), Convert.ToDouble(val2)));
                }

                if (val1 is decimal || val2 is decimal)
                {
                    return new ConstantExpression(Math.Max(Convert.ToDecimal(val1), Convert.ToDecimal(val2)));
                }

                // The int branch needs both sides to be int. An int with a long, for instance,
                // matches no branch and is left to base.Optimize.
                if (val1 is int && val2 is int)
                {
                    return new ConstantExpression(Math.Max(Convert.ToInt32(val1), Convert.ToInt32(val2)));
                }

                if (val1 is DateTime data1 && val2 is DateTime data2)
                {
                    // When the two dates compare equal, the second argument is returned.
                    return new ConstantExpression(data1 > data2 ? data1 : data2);
                }
            }

            return base.Optimize(context);
        }

        public override object Clone()
        {
            return new MathMaxFunction(CloneArguments());
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new MathMaxFunction(args);
        }
    }
}
