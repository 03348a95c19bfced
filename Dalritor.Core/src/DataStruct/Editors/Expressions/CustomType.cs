using System;

namespace Dalritor.Core.DataStruct.Editors.Expressions
{
    /// <summary>
    /// The kind of an expression node, by its system type; two kinds are equal when their types
    /// are, so it serves as a dictionary key.
    /// </summary>
    public sealed class CustomType : IEquatable<CustomType>
    {
        public CustomType(Type type)
        {
            Type = type;
        }

        public Type Type { get; }

        public bool Equals(CustomType other)
        {
            return other != null && Type == other.Type;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as CustomType);
        }

        public override int GetHashCode()
        {
            return Type?.GetHashCode() ?? 0;
        }
    }
}
