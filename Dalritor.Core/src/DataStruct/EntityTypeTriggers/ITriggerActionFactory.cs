/*
 * Registry of trigger action kinds by type name: Register stores a creation delegate and info,
 * Create builds an action for a trigger.
 */
using System;
using System.Collections.Generic;

namespace Dalritor.Core.DataStruct.EntityTypeTriggers
{
    public interface ITriggerActionFactory
    {
        IAction Create(ITrigger trigger, string triggerActionType);
        
        void Register(string triggerActionType, Func<ITrigger, IAction> func, TriggerActionInfo actionInfo);

        IEnumerable<TriggerActionInfo> GetRegisteredActionTypes();
    }
}
