/*
 * Reads and writes trigger definitions, trigger actions and their parameters through one database
 * context. Every query is limited to rows whose Tag text contains at least one tag of the current
 * data-structure model. Triggers and actions are soft-deleted by stamping DeletedAt. Parameters
 * are append-only: each change adds a new row, and readers keep only the newest row per owner and
 * Type, dropping it when that row is a deletion marker. Write methods only stage changes; nothing
 * reaches the database until SaveChanges.
 */
using System;
using Dalritor.Core.DataStruct.EF;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct.Services;

namespace Dalritor.Core
{
    public class TriggersContext : ITriggersContext, ITriggersRepository
    {
        private readonly DboContext _context;
        /// <summary>
        /// Captured once at construction, so later changes to the model's tags are not seen. A row
        /// matches when its Tag contains any tag as a substring, so with tags {"A"} a row tagged
        /// "AB;C" also matches; with no tags, every query returns nothing.
        /// </summary>
        private IEnumerable<string> _tags;

        public TriggersContext(DboContext context, IDataStructService dataStructService)
        {
            _context = context;
            _tags = dataStructService.GetModel().Tags;
        }

        /// <summary>
        /// Entity types with no live, tagged trigger get no key at all, not an empty list.
        /// </summary>
        public IDictionary<string, List<TriggerDefinition>> GetTriggers()
        {
            return _context.Triggers.Where(it => _tags.Any(t => it.Tag.Contains(t)))
                .Where(it => !it.DeletedAt.HasValue)
                .GroupBy(it => it.EntityTypeName)
                .ToDictionary(it => it.Key, it => it.ToList());
        }

        public IDictionary<Guid, List<TriggerParameter>> GetParameters()
        {
            var triggerParameters = _context.TriggerParameters.Where(it => _tags.Any(t => it.Tag.Contains(t)));
            // Example: one trigger has rows of Type "X" at 10:00 with value "5" and at 11:00
            // marked IsDeleted. The 11:00 row wins, is then filtered out, and "X" is absent.
            // Filtering deletions before picking the newest row would let the older value
            // reappear. ToList runs the query first, so the IsDeleted filter works in memory on
            // the winning rows.
            return triggerParameters.GroupBy(it => new { it.TriggerUID, it.Type })
                .Select(it => it.OrderByDescending(p => p.ModifiedAt).FirstOrDefault()).ToList()
                .Where(it => !it.IsDeleted)
                .GroupBy(it => it.TriggerUID)
                .ToDictionary(it => it.Key, it => it.ToList());
        }

        public IDictionary<Guid, List<TriggerAction>> GetActions()
        {
            return _context.TriggerActions
                .Where(it => _tags.Any(t => it.Tag.Contains(t)))
                .Where(it => !it.DeletedAt.HasValue)
                .GroupBy(it => it.TriggerUID)
                .ToDictionary(it => it.Key, it => it.ToList());
        }


        public IDictionary<Guid, List<TriggerActionParameter>> GetActionParameters()
        {
            var triggerActionParameters =
                _context.TriggerActionParameters.Where(it => _tags.Any(t => it.Tag.Contains(t)));
            // Same newest-per-Type rule as GetParameters, keyed by action instead of trigger.
            return triggerActionParameters.GroupBy(it => new {it.TriggerActionUID, it.Type})
                .Select(it => it.OrderByDescending(p => p.ModifiedAt).FirstOrDefault()).ToList()
                .Where(it => !it.IsDeleted)
                .GroupBy(it => it.TriggerActionUID)
                .ToDictionary(it => it.Key, it => it.ToList());
        }


        public IEnumerable<TriggerDefinition> LoadTriggersForEntityType(string entityTypeName)
        {
            return _context.Triggers
                .Where(it =>
                    _tags.Any(t => it.Tag.Contains(t)))
                .Where(it => !it.DeletedAt.HasValue)
                .Where(it => it.EntityTypeName == entityTypeName)
                .ToList();
        }

        public IEnumerable<TriggerParameter> LoadTriggresParametersForTrigger(Guid triggerUID)
        {
            var triggerParameters = _context.TriggerParameters.Where(it => _tags.Any(t => it.Tag.Contains(t)))
                .Where(it => it.TriggerUID == triggerUID);
            // A trigger whose every parameter ends in a deletion marker yields an empty list.
            return triggerParameters.GroupBy(it => it.Type)
                .Select(it => it.OrderByDescending(p => p.ModifiedAt).FirstOrDefault()).ToList()
                .Where(it => !it.IsDeleted).ToList();
        }

        /// <summary>
        /// Appends a new version rather than editing the old row; it wins only if date is later
        /// than the existing rows' ModifiedAt. Tags are joined with ";" so the substring tag filter
        /// can match any of them.
        /// </summary>
        public void AddParameter(Guid triggerUID, string parameterKey, string parameterValue, DateTime date, string currentUserName, IEnumerable<string> tags)
        {
            _context.TriggerParameters.Add(new TriggerParameter
            {
                TriggerUID = triggerUID,
                Type = parameterKey,
                Tag = string.Join(";", tags),
                Value = parameterValue,
                ModifiedAt = date,
                ModifiedBy = currentUserName
            });
        }

        public void RemoveTriggerParameter(TriggerParameter deletetedTriggerParameter, DateTime date, string userName, IEnumerable<string> tags)
        {
            // Deletes by appending a tombstone with no Value; older rows stay, and the parameter
            // vanishes from reads once this is the newest row for its TriggerUID and Type.
            _context.TriggerParameters.Add(new TriggerParameter
            {
                TriggerUID = deletetedTriggerParameter.TriggerUID,
                Type = deletetedTriggerParameter.Type,
                Tag = string.Join(";", tags),
                ModifiedAt = date,
                ModifiedBy = userName,
                IsDeleted = true
            });
        }

        public IEnumerable<TriggerAction> LoadActionsForTrigger(Guid triggerUID)
        {
            return _context.TriggerActions.Where(it => _tags.Any(t => it.Tag.Contains(t)))
                .Where(it => !it.DeletedAt.HasValue)
                .Where(it => it.TriggerUID == triggerUID)
                .ToList();
        }

        public IEnumerable<TriggerActionParameter> LoadActionParametersForAction(Guid actionUID)
        {
            var triggerActionParameters = _context.TriggerActionParameters
                .Where(it => _tags.Any(t => it.Tag.Contains(t)))
                .Where(it => it.TriggerActionUID == actionUID);
            return triggerActionParameters.GroupBy(it => it.Type)
                .Select(it => it.OrderByDescending(p => p.ModifiedAt).FirstOrDefault()).ToList()
                .Where(it => !it.IsDeleted).ToList();
        }

        public void RemoveActionParameter(TriggerActionParameter deletetedActionParameter, DateTime date, string userName,
            IEnumerable<string> tags)
        {
            _context.TriggerActionParameters.Add(new TriggerActionParameter
            {
                TriggerActionUID = deletetedActionParameter.TriggerActionUID,
                Type = deletetedActionParameter.Type,
                Tag = string.Join(";", tags),
                ModifiedAt = date,
                ModifiedBy = userName,
                IsDeleted = true
            });
        }

        /// <summary>
        /// The first argument is stored as TriggerActionUID.
        /// </summary>
        public void AddActionParameter(Guid triggerUID, string parameterKey, string parameterValue, DateTime date, string userName, IEnumerable<string> tags)
        {
            _context.TriggerActionParameters.Add(new TriggerActionParameter
            {
                TriggerActionUID = triggerUID,
                Type = parameterKey,
                Value = parameterValue,
                ModifiedAt = date,
                ModifiedBy = userName,
                Tag = string.Join(";", tags)
            });
        }

        public void AddTrigger(TriggerDefinition trigger)
        {
            _context.Triggers.Add(trigger);
        }

        /// <summary>
        /// Soft delete: the row stays and only gets DeletedAt and DeletedBy, which every trigger
        /// query filters out. The edit is saved only if this context tracks the entity.
        /// </summary>
        public void RemoveTrigger(TriggerDefinition trigger, DateTime date, string currentUserName)
        {
            trigger.DeletedAt = date;
            trigger.DeletedBy = currentUserName;
        }

        public void AddAction(TriggerAction triggerAction)
        {
            _context.TriggerActions.Add(triggerAction);
        }

        public void RemoveAction(TriggerAction trigger, DateTime date, string currentUserName)
        {
            trigger.DeletedAt = date;
            trigger.DeletedBy = currentUserName;
        }

        /// <summary>
        /// Disposes the wrapped context, so this instance is unusable afterwards.
        /// </summary>
        public void Dispose()
        {
            _context.Dispose();
        }

        /// <summary>
        /// Forwards the wrapped context's automatic change-detection setting. When it is off,
        /// property edits such as the soft deletes may not be detected.
        /// </summary>
        public bool AutoDetectChangesEnabled
        {
            get { return _context.Configuration.AutoDetectChangesEnabled; }
            set { _context.Configuration.AutoDetectChangesEnabled = value; }
        }

        public bool HasChanges()
        {
            return _context.ChangeTracker.HasChanges();
        }

        /// <summary>
        /// Persists all staged adds and soft deletes in one call.
        /// </summary>
        public void SaveChanges()
        {
            _context.SaveChanges();
        }
    }
}
