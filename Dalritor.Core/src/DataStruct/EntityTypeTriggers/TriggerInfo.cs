/*
 * Immutable description of a trigger kind, all set once through the constructor: its type name,
 * icon name, display name and the action type associated with it.
 */
using System;

namespace Dalritor.Core.DataStruct.EntityTypeTriggers
{
    public class TriggerInfo
    {
        public TriggerInfo(string type, string iconName, string displayName, Type actionType)
        {
            Type = type;
            IconName = iconName;
            DisplayName = displayName;
            ActionType = actionType;
        }

        public string Type { get; }

        public string IconName { get; }

        public string DisplayName { get; }

        public Type ActionType { get; }
    }
}
