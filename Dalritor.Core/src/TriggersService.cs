/*
 * Loads trigger definitions, their parameters, actions and action parameters from a database
 * context, turns them into ITrigger objects per entity type through the injected factories, and
 * writes edited trigger sets back as row-level differences. Reads go through GetTriggersForType,
 * which fills two cache layers: raw row dictionaries loaded once, and built trigger lists keyed by
 * EntityType. The inheritance queries call each other to pull in base-type triggers.
 * UpdateTriggersForType replaces one type's cached list with the caller's objects and logs every
 * change, and Refresh empties both layers. One lock object guards all cached state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityTypeTriggers;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.ModelServices;

namespace Dalritor.Core
{
    public class TriggersService : ITriggersService
    {
        #region Поля

        private readonly ITriggersContextFactory _dbContextFactory;
        private readonly IDataStructService _dataStructService;
        private readonly ITriggerActionFactory _triggerActionFactory;
        private readonly ITriggerFactory _triggerFactory;
        private readonly IModelLogService _modelLogService;

        /// <summary>
        /// Кеширование триггеров
        /// </summary>
        private IDictionary<string, List<TriggerDefinition>> _triggers;

        /// <summary>
        /// Raw rows keyed by trigger UID (parameters, actions) or action UID (action parameters).
        /// Each is loaded on a cache miss while it is null, and Refresh resets them to null.
        /// </summary>
        private IDictionary<Guid, List<TriggerParameter>> _triggerParameters;
        private IDictionary<Guid, List<TriggerAction>> _actions;
        private IDictionary<Guid, List<TriggerActionParameter>> _actionsParameters;

        /// <summary>
        /// Guards _triggersCache and all four raw dictionaries; every method that reads or writes
        /// them takes this lock.
        /// </summary>
        private readonly object _forLock = new object();

        /// <summary>
        /// Кэш триггеров
        /// </summary>
        private readonly Dictionary<EntityType, IEnumerable<ITrigger>> _triggersCache =
            new Dictionary<EntityType, IEnumerable<ITrigger>>();

        #endregion

        #region Инициализация

        /// <summary>
        /// Stores the collaborators as given; nothing is created or loaded until the first read.
        /// </summary>
        public TriggersService(ITriggersContextFactory dbContextFactory, IDataStructService dataStructService,
            ITriggerActionFactory triggerActionFactory, ITriggerFactory triggerFactory, IModelLogService modelLogService)
        {
            _dbContextFactory = dbContextFactory;
            _dataStructService = dataStructService;
            _triggerActionFactory = triggerActionFactory;
            _triggerFactory = triggerFactory;
            _modelLogService = modelLogService;
        }

        #endregion

        #region Методы

        public IEnumerable<ITrigger> GetTriggersForType(EntityType entityType)
        {
            // Non-business types get a fresh empty list without taking the lock, touching the
            // cache or opening a context.
            if (!DalritorEntityTypeHelper.IsBusinessEntityType(entityType))
            {
                return new List<ITrigger>();
            }

            lock (_forLock)
            {
                // A type is built at most once until Refresh or an update removes its entry; a
                // type with no definitions caches an empty list, so it does not reopen the context
                // later.
                if (!_triggersCache.ContainsKey(entityType))
                {
                    using (var dbContext = _dbContextFactory.CreateContext())
                    {
                        //Кеширую все триггеры, чтбы в базу не лезть постоянно
                        if (_triggers == null)
                        {
                            // Each raw dictionary is loaded only while null, so after the first
                            // miss, later misses for other types reuse the same rows.
                            _triggers = dbContext.GetTriggers();
                        }

                        if (_triggerParameters == null)
                        {
                            _triggerParameters = dbContext.GetParameters();
                        }
                        if (_actions == null)
                        {
                            _actions = dbContext.GetActions();
                        }
                        if (_actionsParameters == null)
                        {
                            _actionsParameters = dbContext.GetActionParameters();
                        }

                        // Definitions are looked up by entityType.Name, while the built list is
                        // keyed by the EntityType object itself.
                        _triggersCache[entityType] = !_triggers.ContainsKey(entityType.Name)
                            ? new List<ITrigger>()
                            : DeserializeTriggers(entityType, _triggers[entityType.Name], _triggerParameters, _actions, _actionsParameters);
                    }
                }

                // OrderBy is deferred: the sort by Name runs each time the caller enumerates the
                // result.
                return _triggersCache[entityType].OrderBy(it => it.Name);
            }
        }

        /// <summary>
        /// Возвращает список триггеров 
        /// </summary>
        public IEnumerable<ITrigger> GetAllTriggersForTypeWithInheritance(EntityType entityType)
        {
            // Example for C deriving from B deriving from A: the result is C's own triggers plus
            // those of B and A that have UseForAllChildTypes set or list C's name in
            // UseForChildTypes.
            var triggers = GetTriggersForType(entityType);

            if (entityType.BaseEntityType != null)
            {
                // Mutual recursion with GetAllTriggersForTypeWithAllParentTypes walks the base
                // chain until BaseEntityType is null; the filter applies to everything collected
                // from all ancestors.
                triggers = triggers.Concat(GetAllTriggersForTypeWithAllParentTypes(entityType.BaseEntityType)
                    .Where(it => it.UseForAllChildTypes
                                 || it.UseForChildTypes.Contains(entityType.Name)));
            }

            return triggers.OrderBy(it => it.Name);
        }

        /// <summary>
        /// Returns the type's own triggers unfiltered plus, for its base, whatever
        /// GetAllTriggersForTypeWithInheritance selects; that call keeps the base's own triggers
        /// and filters the base's ancestors against the base.
        /// </summary>
        public IEnumerable<ITrigger> GetAllTriggersForTypeWithAllParentTypes(EntityType entityType)
        {
            var triggers = GetTriggersForType(entityType);

            if (entityType.BaseEntityType != null)
            {
                triggers = triggers.Concat(GetAllTriggersForTypeWithInheritance(entityType.BaseEntityType));
            }

            return triggers.OrderBy(it => it.Name);
        }

        /// <summary>
        /// Builds one ITrigger per definition through the trigger factory, restores its parameters
        /// and attaches an action built by the action factory for each stored action row.
        /// </summary>
        private IEnumerable<ITrigger> DeserializeTriggers(EntityType entityType, List<TriggerDefinition> triggerDefinitions, IDictionary<Guid, List<TriggerParameter>> triggerParameters, IDictionary<Guid, List<TriggerAction>> actions, IDictionary<Guid, List<TriggerActionParameter>> actionsParameters)
        {
            var ret = new List<ITrigger>();

            foreach (var triggerDefinition in triggerDefinitions)
            {
                var trigger = _triggerFactory.Create(entityType, triggerDefinition.Type);
                trigger.UID = triggerDefinition.UID;

                // Every definition needs an entry in triggerParameters, and every action one in
                // actionsParameters, because the indexer throws KeyNotFoundException on a missing
                // key; actions themselves are optional via TryGetValue.
                trigger.RestoreParameters(triggerParameters[triggerDefinition.UID]);

                if (actions.TryGetValue(triggerDefinition.UID, out List<TriggerAction> actionsInDb))
                {
                    foreach (var action in actionsInDb)
                    {
                        var actionTmp = _triggerActionFactory.Create(trigger, action.Type);
                        actionTmp.UID = action.UID;

                        actionTmp.RestoreParameters(actionsParameters[action.UID]);
                        
                        trigger.AddAction(actionTmp);
                    }
                }

                ret.Add(trigger);
            }
            
            return ret;
        }

        /// <summary>
        /// Saves the complete trigger set for one type by diffing against stored rows by UID, and
        /// for parameters by key, then commits once and logs each change.
        /// </summary>
        public bool UpdateTriggersForType(EntityType entityType, IEnumerable<ITrigger> triggers, string userName,
            IEnumerable<string> tags, DateTime now)
        {
            
            lock (_forLock)
            {
                // The check runs before the cache entry is removed, so a null set leaves the cache
                // untouched.
                if (triggers == null)
                {
                    throw new ArgumentNullException("triggers");
                }

                // Dropping the entry first means a failure below leaves the type to be rebuilt on
                // the next read rather than served from the old list.
                _triggersCache.Remove(entityType);

                using (var dbContext = _dbContextFactory.CreateContext())
                {
                    var logs = new List<string>();

                    var oldTriggers = dbContext.LoadTriggersForEntityType(entityType.Name);

                    //Удаленные триггеры
                    foreach (var trigger in oldTriggers.Where(it => triggers.All(t => t.UID != it.UID)))
                    {
                        // Stored triggers whose UID is absent from the incoming set are removed;
                        // only triggers in the incoming set are visited by the parameter and
                        // action loops below.
                        dbContext.RemoveTrigger(trigger, now, userName);
                        logs.Add($@"Удален триггер '{trigger.Type}' в типе '{entityType.DisplayName}'");
                    }

                    //Добавленные триггеры
                    var newTriggers = new HashSet<ITrigger>();
                    foreach (
                        var trigger in triggers.Where(it => oldTriggers.All(t => t.UID != it.UID)))
                    {
                        // Tag joins the tags with semicolons, e.g. {"a","b"} becomes "a;b"; added
                        // actions use the same form.
                        dbContext.AddTrigger(new TriggerDefinition
                        {
                            UID = trigger.UID,
                            ModifiedAt = now,
                            ModifiedBy = userName,
                            EntityTypeName = entityType.Name,
                            Type = trigger.GetTypeName(),
                            Tag = string.Join(";", tags)
                        });
                        logs.Add($@"Добавлен триггер '{trigger.Name} ({trigger.GetTypeName()})' в типе '{entityType.DisplayName}'");
                        // Remembered so that parameter changes on a just-added trigger do not add
                        // a separate "changed" log entry.
                        newTriggers.Add(trigger);
                    }

                    //Проверка параметров
                    foreach (var trigger in triggers)
                    {
                        var parameters = trigger.GetParameters();
                        var currentParameters = dbContext.LoadTriggresParametersForTrigger(trigger.UID);
                        //Удаленные параметры
                        var changes = false;
                        // Parameter rows are matched by their Type column against the Key of each
                        // current parameter; rows with no matching key are removed.
                        foreach (var parameter in currentParameters.Where(it => parameters.All(p => p.Key != it.Type)))
                        {
                            dbContext.RemoveTriggerParameter(parameter, now, userName, tags);
                            changes = true;
                        }

                        //Добавленные и обновленные параметры
                        foreach (var parameter in parameters)
                        {
                            var currentParameter =
                                currentParameters.FirstOrDefault(it => it.Type == parameter.Key);
                            // AddParameter is called both for a new key and for a key whose stored
                            // Value differs; an unchanged value writes nothing.
                            if (currentParameter == null || currentParameter.Value != parameter.Value)
                            {
                                dbContext.AddParameter(trigger.UID, parameter.Key, parameter.Value,
                                    now, userName, tags);
                                changes = true;
                            }
                        }

                        if (changes && !newTriggers.Contains(trigger))
                        {
                            logs.Add($@"Изменен триггер '{trigger.Name} ({trigger.GetTypeName()})' в типе '{entityType.DisplayName}'");
                        }

                        //Проверка принимаемых действий
                        var currentActions = dbContext.LoadActionsForTrigger(trigger.UID);
                        // Actions are diffed by UID the same way triggers are, using the stored
                        // rows for this trigger's UID.
                        var actions = trigger.Actions;

                        //Удаленные действия
                        foreach (var action in currentActions.Where(it => actions.All(t => t.UID != it.UID)))
                        {
                            dbContext.RemoveAction(action, now, userName);
                            logs.Add($@"Удалено действие '{action.Type}' из триггера '{trigger.Name}' в типе '{trigger.EntityType.DisplayName}'");
                        }

                        //Добавленные и обновленные действия
                        var newActions = new HashSet<IAction>();
                        foreach (
                            var action in actions.Where(it => currentActions.All(t => t.UID != it.UID)))
                        {
                            dbContext.AddAction(new TriggerAction
                            {
                                UID = action.UID,
                                ModifiedAt = now,
                                ModifiedBy = userName,
                                TriggerUID = trigger.UID,
                                Tag = string.Join(";", tags),
                                Type = action.GetTypeName()
                            });
                            logs.Add($@"Добавлено действие '{action.Name} ({action.GetTypeName()})' в триггер '{trigger.Name}' в типе '{trigger.EntityType.DisplayName}'");
                            newActions.Add(action);
                        }

                        //Обновленные действия
                        foreach (var action in actions)
                        {
                            // Every current action, new or existing, has its parameters diffed
                            // with the same key and value rules as trigger parameters.
                            var actionparameters = action.GetParameters();
                            var currentActionParameters = dbContext.LoadActionParametersForAction(action.UID);

                            var actionchanges = false;
                            //Удаленные параметры
                            foreach (
                                var parameter in
                                    currentActionParameters.Where(it => actionparameters.All(p => p.Key != it.Type)))
                            {
                                dbContext.RemoveActionParameter(parameter, now, userName, tags);
                                actionchanges = true;
                            }

                            //Добавленные и обновленные параметры
                            foreach (var parameter in actionparameters)
                            {
                                var currentParameter =
                                    currentActionParameters.FirstOrDefault(it => it.Type == parameter.Key);
                                if (currentParameter == null || currentParameter.Value != parameter.Value)
                                {
                                    dbContext.AddActionParameter(action.UID, parameter.Key,
                                        parameter.Value, now, userName, tags);
                                    actionchanges = true;
                                }
                            }

                            if (actionchanges && !newActions.Contains(action))
                            {
                                logs.Add($@"Изменено действие '{action.Name} ({action.GetTypeName()})' в триггере '{trigger.Name}' в типе '{trigger.EntityType.DisplayName}'");
                            }
                        }
                    }

                    // All removals and additions from every loop are committed in this single
                    // call; log entries are written only after it returns, so a throwing save
                    // records no log.
                    dbContext.SaveChanges();

                    foreach (var log in logs)
                    {
                        _modelLogService.AddLogAction(LogAction.EditModel, entityType, log);
                    }
                }

                // The caller's objects become the cached list for this type; the raw row
                // dictionaries keep their loaded contents until Refresh.
                _triggersCache.Add(entityType, triggers);

                // Returns true on every path that completes; failures surface as exceptions.
                return true;
            }
        }

        /// <summary>
        /// Counts through GetTriggersForType, so a non-business type gives 0 and an uncached type
        /// is built first.
        /// </summary>
        public int GetTriggerCount(EntityType entityType)
        {
            return GetTriggersForType(entityType).Count();
        }

        /// <summary>
        /// Drops the built per-type triggers and the raw rows in _triggers and the other
        /// dictionaries, so the next read reloads them.
        /// </summary>
        public void Refresh()
        {
            // Taking the same lock keeps the reset from interleaving with a load or an update; the
            // next GetTriggersForType miss reloads all four raw dictionaries.
            lock (_forLock)
            {
                _triggersCache.Clear();
                _triggers = null;
                _triggerParameters = null;
                _actions = null;
                _actionsParameters = null;
            }
        }
        #endregion
    }
}
