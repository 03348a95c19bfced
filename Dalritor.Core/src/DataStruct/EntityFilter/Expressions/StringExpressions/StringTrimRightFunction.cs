using Dalritor.Common.Resource.Properties;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions
{
  /// <summary>
  /// Строка без повторов заданного символа в конце
  /// </summary>
  public class StringTrimRightFunction : FunctionExpression
  {
    public StringTrimRightFunction(params Expression[] arguments) : base(arguments)
    {
    }

    public StringTrimRightFunction(Expression value, Expression symbolToTrim) : this(new[] { value, symbolToTrim })
    {
    }

    /// <summary>
    /// The string to trim.
    /// </summary>
    public Expression Expression => Arguments[0];

    /// <summary>
    /// The symbol removed from the end; only its first character is used.
    /// </summary>
    public Expression SymbolToTrim => Arguments[1];

    protected override int ArgumentsCount => 2;

    /// <inheritdoc />
    public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
    {
      return ExpressionType.EntityType(typeContext.Model.GetEntityType(CustomModel.ValueEntityType.STRING_TYPE));
    }

    /// <inheritdoc />
    public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
    {
      // Both positions take strings.
      return ExpressionType.EntityType(typeContext.Model.GetEntityType(CustomModel.ValueEntityType.STRING_TYPE));
    }

    /// <summary>Код операции.</summary>
    public static string OperationCode
    {
      get { return "TrimRight"; }
    }

    /// <summary>Код операции.</summary>
    public static string DisplayOperationCode
    {
      get { return Resources.Expressions_TrimRight; }
    }

    public override object Clone()
    {
      return new StringTrimRightFunction(CloneArguments());
    }

    /// <summary>Accept visitor.</summary>
    /// <param name="visitor">Visitor.</param>
    public override T Accept<T>(IVisitor<T> visitor)
    {
      return visitor.Visit(this);
    }

    public override Expression Copy(params Expression[] args)
    {
      return new StringTrimRightFunction(args);
    }
  }
}
