/*
 * Finds where an entity type or a property is used by triggers and returns a readable report for
 * dependency search. SearchDependencies dispatches on the dependency's runtime type to one of two
 * usage methods. Both pass GetUsages a test for condition expressions and a function for actions.
 * GetUsages walks every entity type in the model and each trigger defined for it, and builds
 * indented text: one header, then the entity caption at one tab, the trigger name at two and each
 * usage at three.
 */
using Dalritor.Core;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityTypeTriggers;
using Dalritor.Core.DataStruct.EntityTypeTriggers.Actions;
using Dalritor.Core.Dependency;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Wpf.Controls.TypeEditors.TriggersEditor
{
    public class TriggersDependencyProvider : IDalritorDependencyProvider
    {
        private readonly ITriggersService _triggersService;
        private readonly IEntityManager _entityManager;

        public TriggersDependencyProvider(ITriggersService triggersService, IEntityManager entityManager)
        {
            _triggersService = triggersService;
            _entityManager = entityManager;
        }

        public IEnumerable<string> SearchDependencies(IDalritorDependency dependency)
        {
            // Entity types are checked first, so an object that is also a property info is
            // reported as a type.
            if (dependency is EntityType)
            {
                var text = GetEntityTypeUsages(dependency as EntityType);

                if (!string.IsNullOrEmpty(text))
                    return new[] { text };

                return new List<string>();
            }

            if (dependency is IRuntimePropertyInfo)
            {
                var text = GetPropertyUsages(dependency as IRuntimePropertyInfo);
                if (!string.IsNullOrEmpty(text))
                    return new[] { text };

                return new List<string>();
            }

            // Any other kind of dependency is never found in triggers.
            return new string[0];
        }

        public string GetEntityTypeUsages(EntityType type)
        {
            // A condition depends on the type when the types it uses in that entity's context
            // include it. An action reports its own text, or an empty one when unused.
            return GetUsages(type.Model, (expr, context) => expr.GetUsedTypes(context, _entityManager).Contains((type)),
                triggerAction => triggerAction.GetUsedTypes(type, _entityManager));
        }

        public string GetPropertyUsages(IRuntimePropertyInfo property)
        {
            // Properties are matched by name and declaring type, not by reference.
            return GetUsages(((property)).GetModel(), (expr, context) => expr.GetUsedProperties(context, _entityManager).Keys.Any(it => it.Name == (property).Name && it.DeclaringType == (property).DeclaringType),
                triggerAction => triggerAction.GetUsedProperties((property), _entityManager));
        }

        private string GetUsages(IModel model, Func<Expression, EntityTypeContext, bool> expressionHasDependency, Func<IAction, string> getTriggerActionDependencies)
        {
            var result = "";
            // Ensures the header line is written once, before the first entity type with findings.
            bool header = false;
            foreach (var entityType in model.GetEntityTypes())
            {
                //3.1. Получить у типа все триггеры.
                var entityTypeContext = new EntityTypeContext(entityType);
                List<string> triggerResult = new List<string>();
                foreach (var trigger in _triggersService.GetTriggersForType(entityType))
                {
                    var actionsResult = new List<string>();

                    //3.1.1. Проверить использование условия.
                    if (expressionHasDependency(trigger.ConditionExpression, entityTypeContext))
                        actionsResult.Add(string.Format("\t\t\t{0}", "Условие" + Environment.NewLine));

                    //3.1.2. Для каждого действия метод, который вернет название действия, если свойство, для котрого идет анализ используется.
                    actionsResult.AddRange(trigger.Actions.Select(getTriggerActionDependencies)
                        .Where(actionResult => !string.IsNullOrEmpty(actionResult)));
                    // Triggers with no matching condition or action are left out of the report.
                    if (actionsResult.Any())
                    {
                        triggerResult.Add("\t\t" + trigger.Name + Environment.NewLine);
                        triggerResult.AddRange(actionsResult);
                    }
                    //3.2. Объединить текст для последующего оьъединения.
                }
                if (triggerResult.Any())
                {
                    if (!header)
                    {
                        result += "Триггеры" + Environment.NewLine;
                        header = true;
                    }
                    // Example: entity caption Order with trigger T1 whose condition uses the
                    // dependency gives "Триггеры", then a line with one tab and Order, a line with
                    // two tabs and T1, and a line with three tabs and Условие.
                    result += string.Format("\t{0}{1}", entityType.GetCaption(), Environment.NewLine) + string.Join("",
                                          triggerResult);
                }
            }
            // Empty when nothing was found, which SearchDependencies turns into an empty list.
            return result;
        }
    }
}
