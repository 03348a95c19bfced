/*
 * Checks one entity against a list of per-property rule handlers and records breaches in a
 * BrokenRuleArgs. The static CommonRules instance is shared by all instances.
 * SetCommonEntityValidationCommonRules must be called before a rule is built without explicit
 * handlers, and before GetRuleExpression is called, because both read that instance. CheckRule
 * chooses the properties to scan, filters them with the context flags, and then runs the handlers
 * in order on each property, combining their results into one boolean.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.Activities.Validation
{
    public class CommonEntityValidationRule : EntityValidationRule
    {
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly IExpressionParsing _expressionParsing;
        /// <summary>
        /// Static, so one assignment affects every instance, including the default handler lists
        /// built afterwards.
        /// </summary>
        private static CommonRules _commonRules;

        public static void SetCommonEntityValidationCommonRules(CommonRules commonRules)
        {
            _commonRules = commonRules;
        }

        public CommonEntityValidationRule(
            IExpressionEvaluator expressionEvaluator,
            IExpressionParsing expressionParsing,
            IExpressionConverter expressionConverter,
            IExpressionValidator expressionValidator,
            IEnumerable<RuleHandler> handlers = null)
        {
            _expressionEvaluator = expressionEvaluator;
            _expressionParsing = expressionParsing;
            // A supplied handler list replaces the defaults entirely and is copied into a new
            // list, so later changes to the caller's sequence do not reach this rule. Handler
            // order matters, because a handler that sets Handled stops the handlers after it for
            // that property.
            if (handlers != null)
                _commonRuleHandlers = new List<RuleHandler>(handlers);
            else
                _commonRuleHandlers = new List<RuleHandler>
                {
                    CommonRules.CheckStringMaxLength,
                    CommonRules.CheckStringRegExp,
                    _commonRules.CheckDivisionByZero,
                    CommonRules.CheckNumbersRange,
                    CommonRules.CheckDecimalPrecision,
                    _commonRules.CheckMandatory,
                    (entity, property, brokenRuleArgs, context) =>
                        CommonRules.CheckEmbedded(entity, property, brokenRuleArgs, context, expressionEvaluator,
                            expressionParsing, expressionConverter, expressionValidator),
                };
        }

        private readonly IEnumerable<RuleHandler> _commonRuleHandlers;

        public override bool CheckRule(IEntity entity, BrokenRuleArgs brokenRuleArgs, ValidationContext context)
        {
            // A null entity yields false without touching brokenRuleArgs.
            if (entity == null)
                return false;

            context = context ?? new ValidationContext();

            var result = true;

            // ScanOnlyProperties takes precedence. Only when it is empty are the entity type's
            // properties scanned, and then only those already loaded on this entity.
            var properties = context.ScanOnlyProperties.ToList();
            if (properties.Empty())
                properties = entity.EntityType.GetProperties().Where(entity.IsPropertyLoaded).ToList();

            foreach (var property in properties)
            {
                if (!(!context.ScanSystemProperties && MetaPropertyHelper.IsSystem(property)))
                {
                    // A property is skipped only when all three conditions hold: the context
                    // excludes invisible calculated properties, the property is not visible for
                    // this entity, and it is calculated.
                    if (!(!context.ScanInvisibleCalculatingProperties
                          && !MetaPropertyHelper.IsVisible(property, entity, _expressionEvaluator, _expressionParsing)
                          && MetaPropertyHelper.IsCalculatedProperty(property)))
                    {
                        foreach (var ruleHandler in _commonRuleHandlers)
                        {
                            // The &= keeps result false once any handler fails. For example, with
                            // DeepScan on, handlers returning true, false, true leave result
                            // false, but all three run and each can record breaches.
                            result &= ruleHandler(entity, property, brokenRuleArgs, context);

                            // Without DeepScan the first failure ends the whole check, so later
                            // properties and handlers are never examined.
                            if (!context.DeepScan && result == false)
                            {
                                return false;
                            }
                            // A handler marks the property as settled by setting Handled. The flag
                            // is cleared here so it does not carry over to the next property, and
                            // the remaining handlers for this property are skipped.
                            if (brokenRuleArgs.Handled)
                            {
                                brokenRuleArgs.Handled = false;
                                break;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Delegates to the shared CommonRules instance.
        /// </summary>
        public override Expression GetRuleExpression(EntityType entityType)
        {
            return _commonRules.GetCheckTypeExpression(entityType);
        }
    }
}
