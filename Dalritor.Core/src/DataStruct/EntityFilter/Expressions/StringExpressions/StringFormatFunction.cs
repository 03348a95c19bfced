/*
 * Expression node that writes a value as a string by a format: argument 0 is the value and
 * argument 1 is the format string. The result is declared as the model's string type. Only the
 * format position is pinned to string; the value position takes whatever the base class allows.
 * Clone and Copy rebuild the node through the params constructor, and Accept routes a visitor to
 * it by type.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions
{
  /// <summary>
  /// Значение, записанное строкой по заданному формату
  /// </summary>
  [LocalizedDisplayName("ExpressionName_Format")]
  [LocalizedDescription("ExpressionDescription_Format", true)]
  [LocalizedDescriptionList(
    "ExpressionArg_Format_1",
    "ExpressionArg_Format_2")]
  public class StringFormatFunction : FunctionExpression
  {
    /// <summary>
    /// Takes the arguments as given; the Expression and Format properties read positions 0 and 1,
    /// so callers pass the value first and the format second.
    /// </summary>
    public StringFormatFunction(params Expression[] arguments) : base(arguments)
    {
    }

    /// <summary>
    /// Fixes the order as value then format.
    /// </summary>
    public StringFormatFunction(Expression value, Expression format) : this(new[] { value, format })
    {
    }

    /// <summary>
    /// The value to write.
    /// </summary>
    public Expression Expression => Arguments[0];

    /// <summary>
    /// The format string.
    /// </summary>
    public Expression Format => Arguments[1];

    /// <summary>
    /// Two arguments are expected, the value and the format.
    /// </summary>
    protected override int ArgumentsCount => 2;

    /// <inheritdoc />
    public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
    {
      return ExpressionType.EntityType(typeContext.Model.GetEntityType(CustomModel.ValueEntityType.STRING_TYPE));
    }

    /// <inheritdoc />
    public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
    {
      // Position 1 is the format string; the value may be of any type.
      if (i == 1)
      {
        return ExpressionType.EntityType(typeContext.Model.GetEntityType(CustomModel.ValueEntityType.STRING_TYPE));
      }
      // Position 0, the value, and any other index fall back to the parameter type that the base
      // class gives.
      return base.GetParameterExpressionType(i, typeContext);
    }

    /// <summary>Код операции.</summary>
    public static string OperationCode
    {
      get { return "Format"; }
    }

    /// <summary>Код операции.</summary>
    public static string DisplayOperationCode
    {
      get { return Resources.Expressions_Format; }
    }

    public override object Clone()
    {
      // The clone gets copies of the arguments from CloneArguments, unlike Copy, which reuses the
      // arguments passed in.
      return new StringFormatFunction(CloneArguments());
    }

    /// <summary>Accept visitor.</summary>
    /// <param name="visitor">Visitor.</param>
    public override T Accept<T>(IVisitor<T> visitor)
    {
      return visitor.Visit(this);
    }

    public override Expression Copy(params Expression[] args)
    {
      return new StringFormatFunction(args);
    }
  }
}
