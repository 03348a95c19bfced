/*
 * Base for trigger actions. It holds the name, the UID and the owning trigger, and it defines the
 * text-parameter round trip and the name check. The subclasses here extend GetParameters and
 * RestoreParameters by calling the base first and then adding their own keys. They extend Validate
 * by starting from the base results.
 */
using System;
using System.Collections.Generic;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.Extensions;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct.EntityTypeTriggers.Actions
{
    public abstract class TriggerAction : IAction
    {
        public string Name { get; set; }

        public Guid UID { get; set; }

        public virtual Dictionary<string, string> GetParameters()
        {
            return new Dictionary<string, string>
            {
                { "Name", Name }
            };
        }

        public ITrigger Trigger { get; }

        public TriggerAction(ITrigger trigger)
        {
            Trigger = trigger;
        }

        public virtual void RestoreParameters(List<TriggerActionParameter> actionsParameter)
        {
            // Only the Name entry is read here; other parameter types are left to subclasses.
            foreach (TriggerActionParameter parameter in actionsParameter)
            {
                switch (parameter.Type)
                {
                    case "Name":
                        Name = parameter.Value;
                        break;
                }
            }
        }

        public abstract string GetUsedTypes(EntityType type, IEntityManager entityManager);

        public abstract string GetUsedProperties(IRuntimePropertyInfo property, IEntityManager entityManager);

        public abstract string GetTypeName();

        public virtual IEnumerable<ValidationModelResult> Validate(IExpressionValidator expressionValidator)
        {
            var validationResults = new List<ValidationModelResult>();
            // A null or empty name is an error. The path still includes 'Действие:' with the empty
            // name, and the UID identifies the entry.
            if (string.IsNullOrEmpty(Name))
            {
                validationResults.Add(new ValidationModelResult(ValidationResultLevel.Error, "У действия не указано наименование",
                    new[] { "Триггеры", string.Format("Тип '{0}'", Trigger.EntityType.DisplayName), string.Format("Триггер: {0}", Trigger.Name), string.Format("Действие: {0}", Name) }, UID.ToString()));
            }
            return validationResults;
        }
    }
}
