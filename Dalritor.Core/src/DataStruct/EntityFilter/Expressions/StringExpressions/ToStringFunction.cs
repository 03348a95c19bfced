/*
 * Defines a one-argument function under operation code ToString whose result is always typed as
 * the model's string type, whatever its argument. Its Optimize folds a constant argument straight
 * into a constant string and otherwise defers to the base optimizer. The Expression property reads
 * the single argument by position, and Clone uses it to copy only that argument.
 */
using System;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions
{
  /// <summary>
  /// Функция ToString
  /// </summary>
  [LocalizedDisplayName("ExpressionName_ToString")]
  [LocalizedDescription("ExpressionDescription_ToString", true)]
  [LocalizedDescriptionList(
    "ExpressionArg_ToString_1")]
  public class ToStringFunction : FunctionExpression
  {
    /// <summary>
    /// A call with one expression picks this overload over the params one.
    /// </summary>
    public ToStringFunction(Expression expression) : base(expression)
    {
    }

    /// <summary>
    /// Used by Copy and by calls with more than one expression or with an array.
    /// </summary>
    public ToStringFunction(params Expression[] arguments) : base(arguments)
    {
    }

    /// <inheritdoc />
    public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
    {
      return ExpressionType.EntityType(typeContext.Model.GetEntityType(CustomModel.ValueEntityType.STRING_TYPE));
    }

    /// <summary>
    /// Reads index 0, so at least one argument must be present.
    /// </summary>
    public Expression Expression => Arguments[0];

    /// <summary>Код операции.</summary>
    public static string OperationCode
    {
      get { return "ToString"; }
    }
    /// <summary>Код операции.</summary>
    public static string DisplayOperationCode
    {
      get { return Resources.Expressions_ToString; }
    }
    /// <summary>
    /// Clone this expression.
    /// </summary>
    public override object Clone()
    {
      // Clones only the first argument; any further items in the argument array are dropped.
      return new ToStringFunction((Expression)Expression.Clone());
    }

    public override Expression Optimize(EntityTypeContext context)
    {
      if (Expression is ConstantExpression constExp)
      {
        // A constant 42 folds to the constant "42", and a constant holding null folds, through the
        // null-conditional call, to a constant whose value is null.
        return new ConstantExpression(constExp.Value?.ToString());
      }
      // A non-constant argument is left to the base optimizer.
      return base.Optimize(context);
    }

    /// <summary>
    /// Tells the base to expect one argument.
    /// </summary>
    protected override int ArgumentsCount => 1;

    /// <summary>Accept visitor.</summary>
    /// <param name="visitor">Visitor.</param>
    public override T Accept<T>(IVisitor<T> visitor)
    {
      // The compile-time type of this picks the visitor overload for this class.
      return visitor.Visit(this);
    }

    public override Expression Copy(params Expression[] args)
    {
      // Passes args as given through the params constructor, with no cloning.
      return new ToStringFunction(args);
    }
  }
}
