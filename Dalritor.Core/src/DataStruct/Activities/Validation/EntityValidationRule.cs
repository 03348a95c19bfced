/*
 * Defines the abstract rule contract and a rule that runs the user-defined checks stored on entity
 * types. Each check's condition string is parsed against the entity type and evaluated on the
 * entity; a true result reports the check's message. GetTypeChecks gathers checks of one
 * importance from the type and, when asked, inherited checks that base types mark for all child
 * types or name this type. GetRuleExpression joins the High-importance conditions into a single
 * filter expression.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;

namespace Dalritor.Core.DataStruct.Activities.Validation
{
  public abstract class EntityValidationRule : IEntityValidationRule
  {
    public abstract bool CheckRule(IEntity entity, BrokenRuleArgs brokenRuleArgs, ValidationContext context);

    public abstract Expression GetRuleExpression(EntityType entityType);
  }

  public class UserDefinedValidationRule : EntityValidationRule
  {
    private readonly IExpressionEvaluator _expressionEvaluator;
    private readonly IExpressionParsing _expressionParsing;
    private readonly IExpressionConverter _expressionConverter;
    private readonly IExpressionValidator _expressionValidator;


    public UserDefinedValidationRule(IExpressionEvaluator expressionEvaluator, IExpressionParsing expressionParsing, IExpressionConverter expressionConverter, IExpressionValidator expressionValidator)
    {
      _expressionEvaluator = expressionEvaluator;
      _expressionParsing = expressionParsing;
      _expressionConverter = expressionConverter;
      _expressionValidator = expressionValidator;
    }

    public override bool CheckRule(IEntity entity, BrokenRuleArgs brokenRuleArgs, ValidationContext context)
    {
      // A null entity counts as valid.
      if (entity == null)
        return true;

      bool result = InternalCheckRule(entity, brokenRuleArgs, context);

      if (!result && !context.DeepScan)
        return false;
      return result;
    }

    public override Expression GetRuleExpression(EntityType entityType)
    {
      // Conditions are ANDed onto Expression.Empty, and a single unparsable condition makes the
      // whole result null.
      Expression result = Expression.Empty;
      foreach (EntityCheckItem item in GetTypeChecks(entityType, ValidationRuleImportance.High, true))
      {
        Expression conditionExpression = _expressionParsing.ParseFilter(item.Condition, new EntityTypeContext(entityType), _expressionValidator, out bool success);
        if (!success)
          return null;

        result = result.And(conditionExpression);
      }

      return result;
    }

    private bool InternalCheckRule(IEntity entity, BrokenRuleArgs brokenRuleArgs, ValidationContext context)
    {
      bool result = true;
      // Checks come from the context's Importance and include those inherited from base types.
      foreach (EntityCheckItem item in GetTypeChecks(entity.EntityType, context.Importance, true))
      {
        Expression conditionExpression = _expressionParsing.ParseFilter(item.Condition, new EntityTypeContext(entity.EntityType), _expressionValidator, out bool success);
        // An unparsable condition is reported using the check caption and the entity type caption.
        if (!success)
        {
          string validationConditionError = string.Format(Resources.ValidationReport_ConditionIsNotCorrect, item.Caption, entity.EntityType.GetCaption());
          brokenRuleArgs.AddDescription(validationConditionError, entity, CheckResultType.Error);

          result = false;
          if (!context.DeepScan)
            return false;
          continue;
        }

        // Only a parse that succeeds produces conditionExpression. With DeepScan, a failed parse
        // moves on to the next check.
        object conditionValue = _expressionEvaluator.Evaluate(conditionExpression, entity, out string message);
        // A condition that evaluates to null is skipped without affecting the result.
        if (conditionValue == null)
          continue;

        if (!(conditionValue is bool))
        {
          // The converter is optional. Without it, a non-boolean condition still fails the rule
          // but adds no description.
          if (_expressionConverter != null)
          {
            string validationResultError = string.Format(Resources.ValidationReport_ConditionReturnsIncorrectType, _expressionConverter.ExpressionSystemToDisplay(item.Condition, new EntityTypeContext(entity.EntityType), ExpressionType.GetBooleanType(entity.EntityType.Model)));
            brokenRuleArgs.AddDescription(validationResultError, entity, CheckResultType.Error);
          }

          result = false;

          if (!context.DeepScan)
            return false;

          continue;
        }

        if ((bool) conditionValue)
        {
          // The message is wrapped as $("...") unless it already starts with Pattern(" or $(". It
          // is then evaluated against the entity, so it can embed property values. For example,
          // "Too low" becomes $("Too low").
          string pattern = item.Message.StartsWith("Pattern(\"") || item.Message.StartsWith("$(\"") ? item.Message : @"$(""" + item.Message + @""")";
          string message1 = _expressionEvaluator.Evaluate(pattern, entity, out message)?.ToString();
          // The result type comes from the check item, so the description may not be an error, yet
          // result still becomes false.
          brokenRuleArgs.AddDescription(message1, entity, item.ResultType);

          result = false;

          if (!context.DeepScan)
            return false;
        }
      }

      return result;
    }

    public static IEnumerable<EntityCheckItem> GetTypeChecks(EntityType entityType, ValidationRuleImportance importance, bool includeBaseTypesValidation)
    {
      IEnumerable<EntityCheckItem> result = entityType.GetCheckCollection(importance);

      if (!includeBaseTypesValidation)
        return result;

      // Inherited checks are appended lazily with Concat. A base-type check is included when
      // UsedForAllChildTypes is set or when its semicolon-separated UsedForChildTypes list, such
      // as "Invoice;Order", contains this type's name.
      return entityType.GetBaseTypes(true)
        .Aggregate(result, (current, baseType) => current.Concat
        (
          baseType.GetCheckCollection(importance).Where(it => it.UsedForAllChildTypes || (!string.IsNullOrEmpty(it.UsedForChildTypes) 
                                                                                          && it.UsedForChildTypes.Split(';').Contains(entityType.Name)))
        ));
    }
  }
}
