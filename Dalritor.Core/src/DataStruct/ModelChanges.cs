using System.Collections.Generic;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Groups model changes by kind. Each list starts empty, not null, so callers can add to it
    /// without checking first.
    /// </summary>
    public class ModelChanges
    {
        /// <summary>
        /// Коллекция измененых типов
        /// </summary>
        public List<ModelTypeChanges> TypeChanges { get; set; } = new List<ModelTypeChanges>();
        /// <summary>
        /// Колекция измененных свойств
        /// </summary>
        public List<ModelPropertyChanges> PropertyChanges { get; set; } = new List<ModelPropertyChanges>();
        /// <summary>
        /// Коллекция измененных системных свойств типа
        /// </summary>
        public List<TypeMetaPropertyChanges> TypeMetaPropertyChanges { get; set; } = new List<TypeMetaPropertyChanges>();
        /// <summary>
        /// Коллекция измененных системных свойств атрибутов типа
        /// </summary>
        public List<PropertyMetaPropertyChanges> PeopertyMetaPropertyChanges { get; set; } = new List<PropertyMetaPropertyChanges>();
    }
}
