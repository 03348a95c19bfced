using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Сущность, хранимая внутри сущности-владельца (в свойстве или массиве владельца).
    /// </summary>
    public interface IEmbeddedEntity : IEntity
    {
        /// <summary>Владелец; для вложенных друг в друга сущностей - ближайший</summary>
        IEntity Owner { get; }

        /// <summary>Свойство владельца, в котором хранится сущность</summary>
        IRuntimePropertyInfo OwnerProperty { get; }
    }
}
