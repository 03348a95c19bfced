/*
 * Immutable description of a trigger action kind: its type name, icon name, display name and the
 * CLR type that implements it, as the factory registers them.
 */
using System;

namespace Dalritor.Core.DataStruct.EntityTypeTriggers
{
    public class TriggerActionInfo
    {
        public TriggerActionInfo(string type, string iconName, string displayName, Type returnType)
        {
            Type = type;
            IconName = iconName;
            DisplayName = displayName;
            ReturnType = returnType;
        }

        public string Type { get; }

        public string IconName { get; }

        public string DisplayName { get; }

        public Type ReturnType { get; }
    }
}
