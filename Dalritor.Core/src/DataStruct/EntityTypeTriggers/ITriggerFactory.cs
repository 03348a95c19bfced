/*
 * Registry of trigger kinds by name: Register stores a creation delegate and info, Create builds
 * one for an entity type.
 */
using System;
using System.Collections.Generic;

namespace Dalritor.Core.DataStruct.EntityTypeTriggers
{
    public interface ITriggerFactory
    {
        ITrigger Create(EntityType type, string triggerType);

        void Register(string triggerActionType, Func<EntityType, ITrigger> func, TriggerInfo info);

        IEnumerable<TriggerInfo> GetRegisteredTriggerTypes();
    }
}
