namespace Dalritor.Core.DataStruct.Events
{
    /// <summary>
    /// Класс для аргументов события, связанного с типом сущности.
    /// </summary>
    public class EntityTypeEventArgs : System.EventArgs
    {
        /// <summary>
        /// Создание экземпляра класса <see cref="EntityTypeEventArgs"/>.
        /// </summary>
        /// <param name="entityType">Тип сущности, для которого вызвано событие.</param>
        public EntityTypeEventArgs(EntityType entityType)
        {
            // Stored as given; null is not rejected.
            this.EntityType = entityType;
        }

        /// <summary>
        /// Свойство, возвращающие ссылку на тип сущности для которого вызвано событие.
        /// </summary>
        public EntityType EntityType { get; private set; }
    }
}
