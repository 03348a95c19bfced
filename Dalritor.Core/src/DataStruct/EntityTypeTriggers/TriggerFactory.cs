/*
 * Maps trigger type names to trigger constructors and display metadata, keeping two dictionaries
 * keyed by the same name in step. The constructor seeds four built-in kinds, and each creation
 * delegate captures the shared expression parser. Register adds more kinds at runtime. Create
 * looks a name up and builds a trigger for a given entity type, and GetRegisteredTriggerTypes
 * exposes the metadata for listing.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityTypeTriggers.Triggers;

namespace Dalritor.Core.DataStruct.EntityTypeTriggers
{
    public class TriggerFactory : ITriggerFactory
    {
        /// <summary>
        /// Creation delegates keyed by trigger type name; each one receives the entity type the new
        /// trigger is built for.
        /// </summary>
        private readonly Dictionary<string, Func<EntityType, ITrigger>> _factories =
            new Dictionary<string, Func<EntityType, ITrigger>>();

        private readonly Dictionary<string, TriggerInfo> _triggersInfo = new Dictionary<string, TriggerInfo>();

        public TriggerFactory(IExpressionParsing expressionParsing)
        {
            _factories.Add(SaveTrigger.TypeName, type => new SaveTrigger(type, expressionParsing));
            _triggersInfo.Add(SaveTrigger.TypeName,
                new TriggerInfo(SaveTrigger.TypeName, "Trigger_event_insert", "Сохранение сущности",
                    typeof(ISqlAction)));

            _factories.Add(ChangeTrigger.TypeName, type => new ChangeTrigger(type, expressionParsing));
            _triggersInfo.Add(ChangeTrigger.TypeName,
                new TriggerInfo(ChangeTrigger.TypeName, "Trigger_event_onchange", "Изменение свойства сущности",
                    typeof(IRuntimeAction)));

            _factories.Add(ReadTrigger.TypeName, type => new ReadTrigger(type, expressionParsing));
            _triggersInfo.Add(ReadTrigger.TypeName,
                new TriggerInfo(ReadTrigger.TypeName, "Trigger_event_onread", "Открытие сущности",
                    typeof(IRuntimeAction)));

            _factories.Add(DeleteTrigger.TypeName, type => new DeleteTrigger(type, expressionParsing));
            _triggersInfo.Add(DeleteTrigger.TypeName,
                new TriggerInfo(DeleteTrigger.TypeName, "delete_medium", "Удаление сущности",
                    typeof(ISqlAction)));
        }

        public ITrigger Create(EntityType type, string triggerType)
        {
            // An unregistered name throws KeyNotFoundException, and a null name throws
            // ArgumentNullException.
            return _factories[triggerType](type);
        }

        public void Register(string triggerActionType, Func<EntityType, ITrigger> func, TriggerInfo info)
        {
            // Add throws ArgumentException on a name already registered, including the four
            // built-in ones, so an existing kind cannot be replaced.
            _factories.Add(triggerActionType, func);
            _triggersInfo.Add(triggerActionType, info);
        }

        public IEnumerable<TriggerInfo> GetRegisteredTriggerTypes()
        {
            return _triggersInfo.Values;
        }
    }
}
