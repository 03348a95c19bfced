/*
 * Represents a two-argument minimum over numbers or dates in an entity filter expression tree,
 * built the same way as the maximum function. The result and parameter types are the union of the
 * model's number and date types. Optimize replaces a pair of constant arguments with a single
 * constant and otherwise defers to base.Optimize. Clone deep-copies the arguments, whereas Copy
 * reuses the ones passed in.
 */
using System;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions
{
    [LocalizedDisplayName("ExpressionName_MathMin")]
    [LocalizedDescription("ExpressionDescription_MathMin", true)]
    public class MathMinFunction : MathTwoParamsFunction
    {
        public MathMinFunction(Expression argument1, Expression argument2) : this(new[] {argument1, argument2})
        {
        }
        
        public MathMinFunction(params Expression[] arguments) : base(arguments)
        {
        }
        
        public override Editors.Expressions.ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            return Editors.Expressions.ExpressionType.GetNumberType(typeContext.Model) | Editors.Expressions.ExpressionType.GetDateType(typeContext.Model);
        }
        
        public override Editors.Expressions.ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            return Editors.Expressions.ExpressionType.GetNumberType(typeContext.Model) |
                   Editors.Expressions.ExpressionType.GetDateType(typeContext.Model);
        }
        
        public static string OperationCode => "min2";
        
        public static string DisplayOperationCode => Dalritor.Common.Resource.Properties.Resources.Expressions_Min;
        
        public override Expression Optimize(EntityTypeContext context)
        {
            if (Arguments[0] is ConstantExpression constArg1 && Arguments[1] is ConstantExpression constArg2)
            {
                var val1 = constArg1.Value;
                var val2 = constArg2.Value;

                // Checks run double, decimal, int, DateTime, and the first match wins. So min(4,
                // 2.5m) converts both to decimal and folds to 2.5m, while min(4, 2.5) folds to the
                // double 2.5.
                if (val1 is double || val2 is double)
                {
                    return new ConstantExpression(Math.Min(Convert.ToDouble(val1), Convert.ToDouble(val2)));
                }

                if (val1 is decimal || val2 is decimal)
                {
                    return new ConstantExpression(Math.Min(Convert.ToDecimal(val1), Convert.ToDecimal(val2)));
                }

                // Both values must be int here. Pairs that reach this point with other types, such
                // as an int with a long or two nulls, skip folding.
                if (val1 is int && val2 is int)
                {
                    return new ConstantExpression(Math.Min(Convert.ToInt32(val1), Convert.ToInt32(val2)));
                }
                
                if (val1 is DateTime data1 && val2 is DateTime data2)
                {
                    // Ties return the second argument, since < is false for equal dates.
                    return new ConstantExpression(data1 < data2 ? data1 : data2);
                }
            }
        
            return base.Optimize(context);
        }
        
        public override object Clone()
        {
            return new MathMinFunction(CloneArguments());
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new MathMinFunction(args);
        }
    }
}
