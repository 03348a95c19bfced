using System;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Marks a static property descriptor of an entity class that is bound to the model at run time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RuntimePropertyAttribute : Attribute
    {
    }
}
