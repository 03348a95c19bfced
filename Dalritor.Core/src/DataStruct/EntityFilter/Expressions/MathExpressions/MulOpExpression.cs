/*
 * Models a binary multiplication node in an entity filter expression tree, with the operands and
 * result typed as the model's number type. Optimize folds two constant operands into one
 * ConstantExpression and otherwise defers to the base class. Clone deep-copies both operands, and
 * Copy rebuilds the node from a new operand array.
 */
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.Expressions;
using System;
namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions
{
  [LocalizedDisplayName("ExpressionName_MultyMul")]
  [LocalizedDescription("ExpressionDescription_MultyMul", true)]
  public class MulOpExpression : OperationExpression
  {
    internal MulOpExpression()
    {
    }

    public MulOpExpression(Expression value1, Expression value2)
      : base(value1, value2)
    {
    }

    /// <summary>
    /// Uses the first two array entries as operands. Fewer than two throws
    /// IndexOutOfRangeException, and any extra entries are ignored.
    /// </summary>
    private MulOpExpression(params Expression[] values)
      : this(values[0], values[1])
    {
    }

    public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
    {
      return ExpressionType.GetNumberType(typeContext.Model);
    }

    public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
    {
      // The index i is not consulted, so every operand is expected to be numeric.
      return ExpressionType.GetNumberType(typeContext.Model);
    }

    public static string OperationCode
    {
      get
      {
        return "*";
      }
    }

    public static string DisplayOperationCode
    {
      get
      {
        return MulOpExpression.OperationCode;
      }
    }

    public override object Clone()
    {
      // Both operands are cloned so the copy shares no subtree with this node.
      return new MulOpExpression((Expression) this.Value1.Clone(), (Expression) this.Value2.Clone());
    }

    public override Expression Optimize(EntityTypeContext context)
    {
      if (this.Value1 is ConstantExpression && this.Value2 is ConstantExpression)
      {
        object value1 = (this.Value1 as ConstantExpression).Value;
        object value2 = (this.Value2 as ConstantExpression).Value;
        // Checks run from widest type to narrowest, so a double on either side wins: int 3 *
        // double 2.5 gives double 7.5. A decimal comes next: int 2 * 1.5m gives 3.0m.
        if (value1 is double || value2 is double)
          return new ConstantExpression(Convert.ToDouble(value1) * Convert.ToDouble(value2));
        if (value1 is Decimal || value2 is Decimal)
          return new ConstantExpression(Convert.ToDecimal(value1) * Convert.ToDecimal(value2));
        // Only an int pair folds to int. Any other pair, such as a long with an int, falls through
        // to base.Optimize unfolded.
        if (value1 is int && value2 is int)
          return new ConstantExpression(Convert.ToInt32(value1) * Convert.ToInt32(value2));
      }
      return base.Optimize(context);
    }

    public override T Accept<T>(IVisitor<T> visitor)
    {
      return visitor.Visit(this);
    }

    public override Expression Copy(params Expression[] args)
    {
      return new MulOpExpression(args);
    }
  }
}
