/*
 * Defines a two-argument function under operation code StringSubstringIndex. Its result is typed
 * as the model's int type, and both of its arguments are typed string. The node carries only
 * typing, naming and cloning rules and has no Optimize override of its own.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions
{
  /// <summary>
  /// Функция для получения позиции подстроки в строке
  /// </summary>
  [LocalizedDisplayName("ExpressionName_StringSubstringIndex")]
  [LocalizedDescription("ExpressionDescription_StringSubstringIndex", true)]
  [LocalizedDescriptionList(
    "ExpressionArg_StringSubstringIndex_1",
    "ExpressionArg_StringSubstringIndex_2")]
  public class StringSubstringIndex : FunctionExpression
  {
    /// <summary>
    /// This array constructor is used by Clone and Copy, and the two-argument constructor forwards
    /// here.
    /// </summary>
    public StringSubstringIndex(params Expression[] arguments) : base(arguments)
    {
    }
    
    /// <summary>
    /// Packs both expressions, in order, into the array constructor; GetParameterExpressionType
    /// types this second one as string.
    /// </summary>
    public StringSubstringIndex(Expression stringEx, Expression count) : this(new[] { stringEx, count })
    {
    }

    /// <inheritdoc />
    public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
    {
      // The result is typed int, unlike the string-producing functions beside it.
      return ExpressionType.EntityType(typeContext.Model.GetEntityType(CustomModel.ValueEntityType.INT_TYPE));
    }

    /// <inheritdoc />
    public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
    {
      // Every index, including any past the second, gets the string type.
      return ExpressionType.EntityType(typeContext.Model.GetEntityType(CustomModel.ValueEntityType.STRING_TYPE));
    }

    /// <summary>Код операции.</summary>
    public static string OperationCode
    {
      get { return "StringSubstringIndex"; }
    }
    /// <summary>Код операции.</summary>
    public static string DisplayOperationCode
    {
      get { return Resources.Expressions_StringSubstringIndex; }
    }
    /// <summary>
    /// Clone this expression.
    /// </summary>
    public override object Clone()
    {
      // Rebuilds through the params constructor from the base's CloneArguments result.
      return new StringSubstringIndex(CloneArguments());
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
      return new StringSubstringIndex(args);
    }
  }
}
