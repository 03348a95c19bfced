namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Changes the set of entity types registered in a model.
    /// </summary>
    public interface IModelExpando
    {
        /// <summary>
        /// Зарегистрировать тип структуры данных
        /// </summary>
        void RegisterEntityType(EntityType entityType);
        /// <summary>
        /// Удаляет из модели тип
        /// </summary>
        void RemoveEntityType(string name);
        /// <summary>
        /// Заменить или добавить тип структуры данных. Если тип найден по oldName - заменить, иначе добавить
        /// </summary>
        void ReplaceOrAddEntityType(string oldName, EntityType entityType);
        /// <summary>
        /// Установить максимальный id объекта
        /// </summary>
        void SetMemberMaxId(int maxId);
    }
}
