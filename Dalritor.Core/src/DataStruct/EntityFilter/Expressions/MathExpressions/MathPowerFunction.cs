/*
 * Represents raising the first argument to the power of the second in an entity filter expression
 * tree, with number-typed parameters and result. Optimize folds two constant arguments, picking
 * double, decimal or int arithmetic from the boxed types, and leaves all other cases to
 * base.Optimize.
 */
using System;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions
{
    [LocalizedDisplayName("ExpressionName_MathPower")]
    [LocalizedDescription("ExpressionDescription_MathPower", true)]
    public class MathPowerFunction : MathTwoParamsFunction
    {
        public MathPowerFunction(Expression argument1, Expression argument2) : this(new[] {argument1, argument2})
        {
        }
        
        public MathPowerFunction(params Expression[] arguments) : base(arguments)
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

        public static string OperationCode => "Power";
        
        public static string DisplayOperationCode => Dalritor.Common.Resource.Properties.Resources.Expressions_Power;

        public override Expression Optimize(EntityTypeContext context)
        {
            if (Arguments[0] is ConstantExpression constArg1 && Arguments[1] is ConstantExpression constArg2)
            {
                var val1 = constArg1.Value;
                var val2 = constArg2.Value;

                // A double on either side sends both values through Math.Pow as doubles, so 2^0.5
                // folds to about 1.414.
                if (val1 is double || val2 is double)
                {
                    return new ConstantExpression(Math.Pow(Convert.ToDouble(val1), Convert.ToDouble(val2)));
                }

                // The decimal branch still computes through Math.Pow on doubles, so the result has
                // only double precision before it is converted back. A NaN result such as
                // (-8m)^0.5m makes Convert.ToDecimal throw OverflowException.
                if (val1 is decimal || val2 is decimal)
                {
                    return new ConstantExpression(
                        Convert.ToDecimal(Math.Pow(Convert.ToDouble(Convert.ToDecimal(val1)),
                            Convert.ToDouble(Convert.ToDecimal(val2)))));
                }

                // Integer powers are also computed as double and then rounded by Convert.ToInt32,
                // which rounds half to even. So 2^-1 gives 0.5 and folds to 0, while 2^31 exceeds
                // the int range and the conversion throws OverflowException.
                if (val1 is int && val2 is int)
                {
                    return new ConstantExpression(
                        Convert.ToInt32(Math.Pow(Convert.ToInt32(val1), Convert.ToInt32(val2))));
                }
            }

            return base.Optimize(context);
        }

        public override object Clone()
        {
            return new MathPowerFunction(CloneArguments());
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new MathPowerFunction(args);
        }
    }
}
