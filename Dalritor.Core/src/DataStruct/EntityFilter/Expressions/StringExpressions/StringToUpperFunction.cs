/*
 * Defines a one-argument function with a string-typed result, built on StringOneParamFunction,
 * which supplies the string parameter type and the expected count of one. Its EvaluateString
 * raises the case of the given text. Clone and Copy rebuild the node over cloned arguments or over
 * the arguments they are given.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions
{
  /// <summary>
  /// Функция для получения верхнего регистра
  /// </summary>
  [LocalizedDisplayName("ExpressionName_StringToUpper")]
  [LocalizedDescription("ExpressionDescription_StringToUpper", true)]
  public class StringToUpperFunction : StringOneParamFunction
  {
    /// <summary>
    /// This array constructor is used by Clone and Copy, and the single-expression constructor
    /// forwards here.
    /// </summary>
    public StringToUpperFunction(params Expression[] arguments) : base(arguments)
    {
    }
    
    /// <summary>
    /// Wraps the one expression in an array for the params constructor.
    /// </summary>
    public StringToUpperFunction(Expression stringEx) : this(new[] { stringEx })
    {
    }

    /// <inheritdoc />
    public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
    {
      // The result is typed string, matching the string the parameter type requires.
      return ExpressionType.EntityType(typeContext.Model.GetEntityType(CustomModel.ValueEntityType.STRING_TYPE));
    }

    /// <summary>Код операции.</summary>
    public static string OperationCode
    {
      get { return "StringToUpper"; }
    }
    /// <summary>Код операции.</summary>
    public static string DisplayOperationCode
    {
      get { return Resources.Expressions_StringToUpper; }
    }
    /// <summary>
    /// Clone this expression.
    /// </summary>
    public override object Clone()
    {
      // Rebuilds through the params constructor from the base's CloneArguments result.
      return new StringToUpperFunction(CloneArguments());
    }

    /// <summary>
    /// Вычисление операции
    /// </summary>
    public override object EvaluateString(string s)
    {
      // ToUpper() with no argument uses the current culture, so results can differ between
      // cultures; a null s throws NullReferenceException.
      return s.ToUpper();
    }

    /// <summary>Accept visitor.</summary>
    /// <param name="visitor">Visitor.</param>
    public override T Accept<T>(IVisitor<T> visitor)
    {
      // Overrides the base Accept so that the compile-time type of this picks the overload for
      // this class rather than for StringOneParamFunction.
      return visitor.Visit(this);
    }

    public override Expression Copy(params Expression[] args)
    {
      // Passes args as given through the params constructor, with no cloning.
      return new StringToUpperFunction(args);
    }
  }
}
