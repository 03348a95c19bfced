/*
 * Expression node for the number of characters in one string argument. EvaluateString maps a
 * string to its length and counts a null string as 0: "abc" gives 3, and both null and "" give 0.
 * The result is declared as the model's integer type. Clone, Copy and Accept rebuild the node or
 * hand it to a visitor in the same way as the other function nodes.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions
{
  /// <summary>
  /// Число символов строки
  /// </summary>
  [LocalizedDisplayName("ExpressionName_StringLength")]
  [LocalizedDescription("ExpressionDescription_StringLength", true)]
  [LocalizedDescriptionList("ExpressionArg_StringLength_1")]
  public class StringLengthFunction : StringOneParamFunction
  {
    public StringLengthFunction(params Expression[] arguments) : base(arguments)
    {
    }

    /// <summary>
    /// Puts the single string argument into an array for the params constructor.
    /// </summary>
    public StringLengthFunction(Expression stringEx) : this(new[] { stringEx })
    {
    }

    /// <inheritdoc />
    public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
    {
      // Integer for any input, matching the int that EvaluateString returns.
      return ExpressionType.EntityType(typeContext.Model.GetEntityType(CustomModel.ValueEntityType.INT_TYPE));
    }

    /// <summary>Код операции.</summary>
    public static string OperationCode
    {
      get { return "StringLength"; }
    }

    /// <summary>Код операции.</summary>
    public static string DisplayOperationCode
    {
      get { return Resources.Expressions_StringLength; }
    }

    public override object Clone()
    {
      // The clone gets copied arguments from CloneArguments.
      return new StringLengthFunction(CloneArguments());
    }

    /// <summary>
    /// Вычисление операции
    /// </summary>
    public override object EvaluateString( string s )
    {
      // A missing string counts as empty.
      return s?.Length ?? 0;
    }

    /// <summary>Accept visitor.</summary>
    /// <param name="visitor">Visitor.</param>
    public override T Accept<T>(IVisitor<T> visitor)
    {
      return visitor.Visit(this);
    }

    public override Expression Copy(params Expression[] args)
    {
      // Reuses the given arguments as they are, without copying them.
      return new StringLengthFunction(args);
    }
  }
}
