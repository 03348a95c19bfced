/*
 * Maps trigger action type names to constructors and to descriptive metadata, so triggers can
 * build actions by name and callers can list which kinds exist. The constructor fills both maps
 * with four built-in actions and captures the injected services in closures. Register can add more
 * later. Create looks a name up in the constructor map and calls it with the owning trigger, while
 * GetRegisteredActionTypes reads only the metadata map. The two maps are therefore filled
 * independently, and a name may be in one without the other.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.DataStruct.EntityTypeTriggers.Actions;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.Security;

namespace Dalritor.Core.DataStruct.EntityTypeTriggers
{
    public class TriggerActionFactory : ITriggerActionFactory
    {
        /// <summary>
        /// Keyed by action type name. Each delegate receives the trigger the new action belongs to
        /// (the lambdas call that parameter type) and returns a fresh action instance on every
        /// call.
        /// </summary>
        private readonly Dictionary<string, Func<ITrigger, IAction>> _factories = 
            new Dictionary<string, Func<ITrigger, IAction>>();

        /// <summary>
        /// Holds metadata for the same names, kept apart from the delegates; this is what
        /// GetRegisteredActionTypes exposes.
        /// </summary>
        private readonly Dictionary<string, TriggerActionInfo> _actionsInfo =
            new Dictionary<string, TriggerActionInfo>();

        public TriggerActionFactory(IExpressionParsing expressionParsing, ISqlAdapter sqlAdapter, ISecurityService securityService, 
                                    ICalculationToSql calculationToSql, ISystemSettings systemSettings)
        {
            // Dictionary.Add throws on a repeated key, so each built-in TypeName must be distinct.
            _factories.Add(SetPropertyAction.TypeName, 
                type => new SetPropertyAction(type, expressionParsing, sqlAdapter, securityService, calculationToSql, systemSettings));
            _actionsInfo.Add(SetPropertyAction.TypeName, 
                new TriggerActionInfo(SetPropertyAction.TypeName, "Trigger_action_SetProperty",
                                      "Установить значение свойства",
                                      typeof(SetPropertyAction)));

            _factories.Add(AddToArrayAction.TypeName,
                type => new AddToArrayAction(type, expressionParsing));
            _actionsInfo.Add(AddToArrayAction.TypeName,
                new TriggerActionInfo(AddToArrayAction.TypeName, "Trigger_action_AddToArray",
                                      "Добавить в массив",
                                      typeof(AddToArrayAction)));
            _factories.Add(RemoveFromArrayAction.TypeName,
                type => new RemoveFromArrayAction(type, expressionParsing));
            _actionsInfo.Add(RemoveFromArrayAction.TypeName,
                new TriggerActionInfo(RemoveFromArrayAction.TypeName, "Trigger_action_RemoveFromArray",
                                      "Убрать из массива",
                                      typeof(RemoveFromArrayAction)));
            _factories.Add(CreateEntityAction.TypeName,
                type => new CreateEntityAction(type, expressionParsing, sqlAdapter, securityService));
            _actionsInfo.Add(CreateEntityAction.TypeName,
                new TriggerActionInfo(CreateEntityAction.TypeName, "Trigger_action_CreateEntity", 
                                      "Создать и сохранить сущность",
                                      typeof(CreateEntityAction)));
        }

        public IAction Create(ITrigger trigger, string triggerActionType)
        {
               // An unregistered name throws KeyNotFoundException from the dictionary indexer; no
               // default action is produced.
               return _factories[triggerActionType](trigger);
        }

        public void Register(string triggerActionType, Func<ITrigger, IAction> func, TriggerActionInfo actionInfo)
        {
            // Duplicates are ignored rather than replaced, so the first registration under a name
            // wins, including the built-ins from the constructor. Each map is checked on its own.
            if (!_factories.ContainsKey(triggerActionType))
            {
                _factories.Add(triggerActionType, func);
            }

            if (!_actionsInfo.ContainsKey(triggerActionType))
            {
                _actionsInfo.Add(triggerActionType, actionInfo);
            }
        }

        public IEnumerable<TriggerActionInfo> GetRegisteredActionTypes()
        {
            // Returns the dictionary's live value collection, so later Register calls show up in
            // it; Dictionary gives no ordering guarantee.
            return _actionsInfo.Values;
        }
    }
}
