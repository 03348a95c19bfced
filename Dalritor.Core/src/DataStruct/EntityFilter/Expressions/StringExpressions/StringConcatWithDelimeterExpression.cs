/*
 * Defines a three-argument function node with operation code StringConcatWithDelimeter. Its result
 * is typed as the model's string type, while every argument accepts any type. The arguments are
 * held by the base function expression, which is told to expect three of them. Clone deep-copies
 * exactly those three by index, and Copy wraps whatever array it is given.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions
{
  /// <summary>
  /// Функция slConcatWithDelimeter
  /// </summary>
  [LocalizedDisplayName("ExpressionName_StringConcatWithDelimeter")]
  [LocalizedDescription("ExpressionDescription_StringConcatWithDelimeter", true)]
  [LocalizedDescriptionList(
    "ExpressionArg_StringConcatWithDelimeter_1",
    "ExpressionArg_StringConcatWithDelimeter_2",
    "ExpressionArg_StringConcatWithDelimeter_3")]
  public class StringConcatWithDelimeterExpression : FunctionExpression
  {
    /// <summary>Initializes a new instance of the <see cref="StringConcatWithDelimeterExpression" /> class.</summary>
    public StringConcatWithDelimeterExpression(Expression value1, Expression value2, Expression value3)
      : base(value1, value2, value3)
    {
    }

    /// <summary>
    /// A call with exactly three expressions picks the fixed three-parameter constructor instead;
    /// other argument counts land here and reach the base as an array.
    /// </summary>
    public StringConcatWithDelimeterExpression(params Expression[] arguments) : base(arguments)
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
      // Returns AnyType for every index, including indexes past the third.
      return ExpressionType.AnyType();
    }

    /// <summary>
    /// Tells the base how many arguments this function expects.
    /// </summary>
    protected override int ArgumentsCount => 3;

    /// <summary>Код операции.</summary>
    public static string OperationCode
    {
      get { return "StringConcatWithDelimeter"; }
    }
    /// <summary>Код операции.</summary>
    public static string DisplayOperationCode
    {
      get { return Resources.Expression_StringConcatWithDelimeter; }
    }
    /// <summary>
    /// Clone this expression.
    /// </summary>
    public override object Clone()
    {
      // Indexes the first three arguments directly, so fewer than three throws; each one is cloned
      // on its own, and any extras are dropped.
      return new StringConcatWithDelimeterExpression((Expression)Arguments[0].Clone(), (Expression)Arguments[1].Clone(), (Expression)Arguments[2].Clone());
    }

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
      return new StringConcatWithDelimeterExpression(args);
    }
  }
}
