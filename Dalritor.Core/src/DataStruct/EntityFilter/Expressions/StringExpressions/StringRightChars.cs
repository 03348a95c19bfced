/*
 * Defines a two-argument function under operation code StringRightChars that takes a string and a
 * count, typed string and int, and yields a string. Unlike StringLeftChars it has no Optimize
 * override, so any folding is left to the base class. Clone rebuilds the node from cloned
 * arguments, and Copy wraps the arguments it is given.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions
{
  /// <summary>
  /// Функция для получения последних N символов строки
  /// </summary>
  [LocalizedDisplayName("ExpressionName_StringRigthChars")]
  [LocalizedDescription("ExpressionDescription_StringRigthChars", true)]
  [LocalizedDescriptionList(
    "ExpressionArg_StringLeftRigthChars_1",
    "ExpressionArg_StringLeftRigthChars_2")]
  public class StringRightChars : FunctionExpression
  {
    /// <summary>
    /// This array constructor is used by Clone and Copy, and the two-argument constructor forwards
    /// here.
    /// </summary>
    public StringRightChars(params Expression[] arguments) : base(arguments)
    {
    }
    
    /// <summary>
    /// Packs the string and the count into an array, fixing them at index 0 and index 1.
    /// </summary>
    public StringRightChars(Expression stringEx, Expression count) : this(new[] { stringEx, count })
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
      // Index 0 is typed string and index 1 int; any later index falls back to the base rule.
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
      get { return "StringRightChars"; }
    }
    /// <summary>Код операции.</summary>
    public static string DisplayOperationCode
    {
      get { return Resources.Expressions_StringRightChars; }
    }
    /// <summary>
    /// Clone this expression.
    /// </summary>
    public override object Clone()
    {
      // Rebuilds through the params constructor from the base's CloneArguments result.
      return new StringRightChars(CloneArguments());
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
      return new StringRightChars(args);
    }
  }
}
