/*
 * Models a binary subtraction node in an entity filter expression tree, where both operands and
 * the result take the model's number type. When both operands are constants, Optimize computes the
 * difference up front, and otherwise the base class optimizes. Clone copies the operand subtrees,
 * while Copy builds a fresh node from a supplied operand array.
 */
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.Expressions;
using System;
namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions
{
  [LocalizedDisplayName("ExpressionName_Sub")]
  [LocalizedDescription("ExpressionDescription_Sub", true)]
  public class SubOpExpression : OperationExpression
  {
    internal SubOpExpression()
    {
    }

    public SubOpExpression(Expression value1, Expression value2)
      : base(value1, value2)
    {
    }

    /// <summary>
    /// Only values[0] and values[1] are read, so an array shorter than two throws
    /// IndexOutOfRangeException.
    /// </summary>
    private SubOpExpression(params Expression[] values)
      : this(values[0], values[1])
    {
    }

    public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
    {
      return ExpressionType.GetNumberType(typeContext.Model);
    }

    public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
    {
      // The same number type is returned for each parameter index.
      return ExpressionType.GetNumberType(typeContext.Model);
    }

    public static string OperationCode
    {
      get
      {
        return "-";
      }
    }

    public static string DisplayOperationCode
    {
      get
      {
        return SubOpExpression.OperationCode;
      }
    }

    public override object Clone()
    {
      // Deep-cloning the operands keeps later edits to the clone from reaching this tree.
      return new SubOpExpression((Expression) this.Value1.Clone(), (Expression) this.Value2.Clone());
    }

    public override Expression Optimize(EntityTypeContext context)
    {
      if (this.Value1 is ConstantExpression && this.Value2 is ConstantExpression)
      {
        object value1 = (this.Value1 as ConstantExpression).Value;
        object value2 = (this.Value2 as ConstantExpression).Value;
        // The left operand is always the minuend, so 10 - 4 folds to 6. A double on either side
        // forces double arithmetic, and a decimal forces decimal: int 5 - 1.5m gives 3.5m.
        if (value1 is double || value2 is double)
          return new ConstantExpression(Convert.ToDouble(value1) - Convert.ToDouble(value2));
        if (value1 is Decimal || value2 is Decimal)
          return new ConstantExpression(Convert.ToDecimal(value1) - Convert.ToDecimal(value2));
        // Integer folding needs both values to be int. Mixed or other numeric types, such as long,
        // are not folded here.
        if (value1 is int && value2 is int)
          return new ConstantExpression(Convert.ToInt32(value1) - Convert.ToInt32(value2));
      }
      return base.Optimize(context);
    }

    public override T Accept<T>(IVisitor<T> visitor)
    {
      return visitor.Visit(this);
    }

    public override Expression Copy(params Expression[] args)
    {
      return new SubOpExpression(args);
    }
  }
}
