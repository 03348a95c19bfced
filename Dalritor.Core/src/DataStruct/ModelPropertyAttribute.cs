using System;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Marks an entity class property with the name of the model property that it reads and writes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ModelPropertyAttribute : Attribute
    {
        public ModelPropertyAttribute(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The model property name.
        /// </summary>
        public string Name { get; }
    }
}
