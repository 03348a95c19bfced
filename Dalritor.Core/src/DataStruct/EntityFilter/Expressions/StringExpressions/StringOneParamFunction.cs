using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions
{
  /// <summary>
  /// Функции работы со строками с одним параметром
  /// Пока только тем, что наследуют этот класс
  /// </summary>
  [Common.Attributes.LocalizedDescriptionList(
    "ExpressionArg_StringOneParam_1")]
  public abstract class StringOneParamFunction : FunctionExpression
  {
    /// <summary>
    /// Subclasses pass their single argument through here.
    /// </summary>
    protected StringOneParamFunction(params Expression[] arguments) : base(arguments)
    {
    }

    /// <summary>
    /// Вычисление операции
    /// </summary>
    public abstract object EvaluateString( string s );

    /// <inheritdoc />
    public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
    {
      // Every position of these functions takes a string.
      return ExpressionType.EntityType(typeContext.Model.GetEntityType(CustomModel.ValueEntityType.STRING_TYPE));
    }

    /// <summary>
    /// Exactly one argument, the string being transformed.
    /// </summary>
    protected override int ArgumentsCount => 1;

    /// <summary>Accept visitor.</summary>
    /// <param name="visitor">Visitor.</param>
    public override T Accept<T>(IVisitor<T> visitor)
    {
      return visitor.Visit(this);
    }
  }
}
