using System;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Marks an entity class whose model entity type is bound to it by code.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AutoBindingToCodeAttribute : Attribute
    {
    }
}
