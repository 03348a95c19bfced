/*
 * Represents the integer remainder of two arguments in an entity filter expression tree, and both
 * parameters and the result use the model's int type. Value1 and Value2 name the dividend and
 * divisor positions. Optimize folds two constant arguments into one constant and leaves other
 * cases to base.Optimize.
 */
using System;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions
{
    [LocalizedDisplayName("ExpressionName_MathMod")]
    [LocalizedDescription("ExpressionDescription_MathMod", true)]
    [LocalizedDescriptionList("ExpressionArg_MathMod_1", "ExpressionArg_MathMod_2")]
    public class MathModFunction : MathTwoParamsFunction
    {
        public MathModFunction(Expression argument1, Expression argument2) : this(new[] {argument1, argument2})
        {
        }
        
        public MathModFunction(params Expression[] arguments) : base(arguments)
        {
        }
        
        public Expression Value1 => Arguments[0];

        public Expression Value2 => Arguments[1];

        public override Editors.Expressions.ExpressionType GetExpressionType(EntityTypeContext typeContext,
            IEntityManager entityManager)
        {
            return Editors.Expressions.ExpressionType.GetIntType(typeContext.Model);
        }

        public override Editors.Expressions.ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            return Editors.Expressions.ExpressionType.GetIntType(typeContext.Model);
        }

        public static string OperationCode => "Mod";

        public static string DisplayOperationCode => Dalritor.Common.Resource.Properties.Resources.Expressions_Mod;

        public override Expression Optimize(EntityTypeContext context)
        {
            if (Arguments[0] is ConstantExpression constArg1 && Arguments[1] is ConstantExpression constArg2)
            {
                // The unboxing casts accept only a boxed int or null. A constant of any other
                // type, such as long or decimal, throws InvalidCastException.
                var val1 = (int?) constArg1.Value;
                var val2 = (int?) constArg2.Value;

                // A null divisor throws InvalidOperationException at .Value, and a zero divisor
                // throws DivideByZeroException rather than being folded.
                if (val2.Value == 0)
                {
                    throw new DivideByZeroException();
                }

                // The lifted % keeps the sign of the dividend, so 7 % 3 gives 1 and -7 % 3 gives
                // -1. A null dividend yields a null constant.
                return new ConstantExpression(val1 % val2);
            }

            return base.Optimize(context);
        }

        public override object Clone()
        {
            return new MathModFunction(CloneArguments());
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new MathModFunction(args);
        }
    }
}
