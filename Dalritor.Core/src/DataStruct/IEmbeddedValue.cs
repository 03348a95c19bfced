using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// An embedded value knows the entity that owns it and the property that holds it.
    /// </summary>
    public interface IEmbeddedValue
    {
        /// <summary>
        /// Возвращает сущность-владелец объекта-значения
        /// </summary>
        IEntity Owner { get; }

        /// <summary>
        /// Возвращает свойство сущности-владельца, сопоставленное со встроенной сущностью
        /// </summary>
        IRuntimePropertyInfo OwnerProperty { get; }
    }
}
