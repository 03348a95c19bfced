using System.Collections.Generic;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct.Events
{
    /// <summary>
    /// Класс аргументов события изменения типа сущности.
    /// </summary>
    public class EntityTypeChangedEventArgs : EntityTypeEventArgs
    {
        /// <summary>
        /// Конструктор класса <see cref="EntityTypeChangedEventArgs"/>.
        /// </summary>
        /// <param name="entityType">Синхронизируемый тип сущности.</param>
        /// <param name="changes">Список изменений между старой и новой конфигурациями <see cref="EntityTypeDiff"/>.</param>
        public EntityTypeChangedEventArgs(EntityType entityType, IEnumerable<EntityTypeDiff> changes)
            : base(entityType)
        {
            // The sequence is stored as passed and is not copied, so a lazy query is evaluated
            // each time Changes is enumerated.
            Changes = changes;
        }

        /// <summary>
        /// Возвращает список изменений внесённых в синхронизируемый тип сущности.
        /// </summary>
        public IEnumerable<EntityTypeDiff> Changes { get; private set; }
    }
}
