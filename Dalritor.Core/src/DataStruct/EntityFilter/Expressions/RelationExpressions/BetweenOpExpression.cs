/*
 * Represents a three-operand test that a value lies between two bounds, as a node in an expression
 * tree. The constructor stores the lower bound, the upper bound and the tested value. The tree
 * walks (sub-expressions, used types, used properties and combined property infos) visit them in
 * from, to, value order and skip null operands. Display and ToString put the tested value first
 * instead. The node's result type is always the model's boolean type, whatever its operands. Clone
 * deep-copies all three operands, whereas Copy rebuilds the node from an argument array the caller
 * supplies.
 */
using System.Collections.Generic;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.Extensions;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions
{
  /// <summary>
  /// Выражение для проверки что значение находится в интервале
  /// </summary>
  [LocalizedDisplayName("ExpressionName_Between")]
  [LocalizedDescription("ExpressionDescription_Between", true)]
  [LocalizedDescriptionList(
    "ExpressionArg_Between_1", 
    "ExpressionArg_Between_2", 
    "ExpressionArg_Between_3" )]
  public class BetweenOpExpression : Expression
  {
    /// <summary> Левая граница. </summary>
    public Expression ValueFrom { get; }

    /// <summary> Правая граница. </summary>
    public Expression ValueTo { get; }

    /// <summary> Проверяемое значение. </summary>
    public Expression Value { get; }

    /// <summary>
    /// Operands are stored as given, with no null check; the bounds come first and the tested value
    /// last.
    /// </summary>
    public BetweenOpExpression(Expression from, Expression to, Expression value)
    {
      ValueFrom = from;
      ValueTo = to;
      Value = value;
    }

    /// <summary>
    /// Used by Copy. It takes the first three array items as from, to and value, so an array
    /// shorter than three throws IndexOutOfRangeException and any extra items are ignored.
    /// </summary>
    private BetweenOpExpression( params Expression[] values )
      : this( values[0], values[1], values[2] )
    {
    }

    /// <summary>Код операции.</summary>
    public static string OperationCode
    {
      // Fixed code used by ToString, whereas DisplayOperationCode is read from localized
      // resources.
      get { return "Between"; }
    }
    /// <summary>Код операции.</summary>
    public static string DisplayOperationCode
    {
      get { return Resources.Expressions_Between; }
    }

    public override IEnumerable<Expression> GetSubExpressions()
    {
      // The order matches the constructor's, so passing this sequence back to Copy yields an
      // equivalent node; a null operand appears here as a null item.
      return new[] { ValueFrom, ValueTo, Value };
    }

    /// <summary>
    /// Clone this expression.
    /// </summary>
    public override object Clone()
    {
      // Calls each operand's own Clone, giving a deep copy; this needs all three operands to be
      // non-null.
      return new BetweenOpExpression((Expression)ValueFrom.Clone(), (Expression)ValueTo.Clone(), (Expression)Value.Clone());
    }

    /// <summary>
    /// Collect used types in this expression recursively.
    /// </summary>
    /// <param name="entityTypes">Entity type context.</param>
    /// <param name="result">Set, where used types are collected.</param>
    /// <param name="entityManager"></param>
    protected internal override void CollectUsedTypes(
      EntityTypeContext entityTypes, HashSet<EntityType> result, IEntityManager entityManager)
    {
      // Null operands are skipped, and each non-null one adds its types into the shared result
      // set.
      ValueFrom?.CollectUsedTypes( entityTypes, result, entityManager );
      ValueTo?.CollectUsedTypes( entityTypes, result, entityManager );
      Value?.CollectUsedTypes( entityTypes, result, entityManager );
    }
    
    /// <inheritdoc />
    protected internal override Dictionary<IRuntimePropertyInfo, TypeReferenceSite> CollectUsedProperties(EntityTypeContext entityTypes, IEntityManager entityManager)
    {
      var result = new Dictionary<IRuntimePropertyInfo, TypeReferenceSite>();
      // Each non-null operand returns its own dictionary, which is merged into result through the
      // helper in from, to, value order.
      if (ValueFrom != null) TargetSiteDictionaryHelper.AddTargetSiteRangeDistinct(result, ValueFrom.CollectUsedProperties( entityTypes, entityManager ));
      if (ValueTo != null) TargetSiteDictionaryHelper.AddTargetSiteRangeDistinct(result, ValueTo.CollectUsedProperties( entityTypes, entityManager ));
      if (Value != null) TargetSiteDictionaryHelper.AddTargetSiteRangeDistinct(result, Value.CollectUsedProperties( entityTypes, entityManager ));
      return result;
    }

    /// <inheritdoc />
    protected internal override List<CombinedEntityPropertyInfo> GetCombinedEntityPropertyInfos(List<EntityType> entityTypes, IModel model)
    {
      var result = new List<CombinedEntityPropertyInfo>();
      // Follows the same pattern as CollectUsedProperties, with AddRangeDistinct merging each
      // operand's list in from, to, value order.
      if (ValueFrom != null) result.AddRangeDistinct(ValueFrom.GetCombinedEntityPropertyInfos( entityTypes, model ));
      if (ValueTo != null) result.AddRangeDistinct(ValueTo.GetCombinedEntityPropertyInfos( entityTypes, model ));
      if (Value != null) result.AddRangeDistinct(Value.GetCombinedEntityPropertyInfos( entityTypes, model ));
      return result;
    }

    /// <inheritdoc />
    public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
    {
      // The result type is fixed to boolean; operand types are not inspected.
      return ExpressionType.EntityType(typeContext.Model.GetEntityType(CustomModel.ValueEntityType.BOOLEAN_TYPE));
    }

    /// <inheritdoc />
    public override string GetDisplayString(EntityTypeContext entityTypes, IEntityManager entityManager,
                                            IExpressionConverter expressionConverter, IEntityIconTable entityIconTable)
    {
      // Places the tested value before the bounds, so a test of Price between 10 and 20 renders as
      // the localized name followed by ( Price, 10, 20 ); every operand is called directly, so
      // none may be null.
      return string.Format( "{0}( {1}, {2}, {3} )", DisplayOperationCode,
                            Value.GetDisplayString( entityTypes, entityManager, expressionConverter, entityIconTable ),
                            ValueFrom.GetDisplayString( entityTypes, entityManager, expressionConverter, entityIconTable ),
                            ValueTo.GetDisplayString( entityTypes, entityManager, expressionConverter, entityIconTable ) );
    }

    public override string ToString()
    {
      // Uses the same layout with the fixed code, e.g. Between( x, 1, 10 ); string.Format renders
      // a null operand as empty text.
      return string.Format( "{0}( {1}, {2}, {3} )", OperationCode, Value, ValueFrom, ValueTo );
    }

    public override Expression Optimize(EntityTypeContext context)
    {
      // Does no folding of its own; the bounds and the value are left to the base implementation.
      return base.Optimize(context);
    }

    /// <summary>Accept visitor.</summary>
    /// <param name="visitor">Visitor.</param>
    public override T Accept<T>(IVisitor<T> visitor)
    {
      // The compile-time type of this selects the visitor overload for this node type.
      return visitor.Visit(this);
    }

    public override Expression Copy(params Expression[] args)
    {
      // Rebuilds through the private array constructor, so args must hold from, to and value in
      // that order; the items are stored as given, not cloned.
      return new BetweenOpExpression(args);
    }
  }
}
