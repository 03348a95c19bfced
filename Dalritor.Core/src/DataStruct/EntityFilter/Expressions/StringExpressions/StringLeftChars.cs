/*
 * Defines a two-argument function that takes a string and a count, typed string and int, and
 * yields a string. It also folds itself at optimization time. When both arguments are constants
 * and the first is a non-empty string, it returns a constant holding the leading characters,
 * capped at the string's length. Every other case goes to the base optimizer. Clone and Copy
 * rebuild the node over cloned arguments or over the arguments they are given.
 */
using System;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Extensions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions
{
  /// <summary>
  /// Функция для получения первых N символов строки
  /// </summary>
  [LocalizedDisplayName("ExpressionName_StringLeftChars")]
  [LocalizedDescription("ExpressionDescription_StringLeftChars", true)]
  [LocalizedDescriptionList(
    "ExpressionArg_StringLeftRigthChars_1",
    "ExpressionArg_StringLeftRigthChars_2")]
  public class StringLeftChars : FunctionExpression
  {    
    /// <summary>
    /// This array constructor is used by Clone and Copy, and the two-argument constructor forwards
    /// here.
    /// </summary>
    public StringLeftChars(params Expression[] arguments) : base(arguments)
    {
    }
    
    /// <summary>
    /// Packs the string and the count into an array, fixing them at index 0 and index 1.
    /// </summary>
    public StringLeftChars(Expression stringEx, Expression count) : this(new[] { stringEx, count })
    {
    }

    /// <inheritdoc />
    public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
    {
      return ExpressionType.EntityType(typeContext.Model.GetEntityType(CustomModel.ValueEntityType.STRING_TYPE));
    }

    /// <inheritdoc />
    public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
    {
      // Index 0 is the source string and index 1 the count; any later index falls back to the base
      // rule.
      if (i == 0)
      {
        return ExpressionType.EntityType(typeContext.Model.GetEntityType(CustomModel.ValueEntityType.STRING_TYPE));
      }
      if (i == 1)
      {
        return ExpressionType.EntityType(typeContext.Model.GetEntityType(CustomModel.ValueEntityType.INT_TYPE));
      }
      return base.GetParameterExpressionType(i, typeContext);
    }

    /// <summary>Код операции.</summary>
    public static string OperationCode
    {
      get { return "StringLeftChars"; }
    }

    /// <summary>Код операции.</summary>
    public static string DisplayOperationCode
    {
      get { return Resources.Expressions_StringLeftChars; }
    }

    /// <summary>
    /// Clone this expression.
    /// </summary>
    public override object Clone()
    {
      // Rebuilds through the params constructor from the base's CloneArguments result.
      return new StringLeftChars(CloneArguments());
    }
    /// <summary>
    /// Optimize expression.
    /// </summary>
    /// <param name="context">Type context.</param>
    /// <returns>
    /// Сonstant expression, if it's impossible to make optimization returns base.Optimize(context) expression.
    /// </returns>
    public override Expression Optimize(EntityTypeContext context)
    {
      // Both arguments must be constants before anything is folded; only the first is bound to a
      // variable here, and the second is read again below.
      if (
        !(Arguments[0] is ConstantExpression constantExp0) ||
        !(Arguments[1] is ConstantExpression))
      {
        return base.Optimize(context);
      }
      // Stays unfolded when the first constant is not a string or when IsNullOrEmpty holds for it.
      if (!(constantExp0.Value is string stringVal) || stringVal.IsNullOrEmpty())
      {
        return base.Optimize(context);
      }
      // The count is unboxed straight to int, so the constant must hold a boxed int; any other
      // type throws InvalidCastException.
      var iCount = (int)((ConstantExpression)Arguments[1]).Value;
      // "Hello" with 3 gives Min(3, 5) = 3 and "Hel", and with 10 gives Min(10, 5) = 5 and
      // "Hello"; a negative count makes Substring throw ArgumentOutOfRangeException.
      return new ConstantExpression(stringVal.Substring(0, Math.Min(iCount, stringVal.Length)));
    }
    /// <summary>
    /// Tells the base to expect two arguments.
    /// </summary>
    protected override int ArgumentsCount => 2;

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
      return new StringLeftChars(args);
    }
  }
}
