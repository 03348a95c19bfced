using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct.Helpers
{
    /// <summary>
    ///     Расширения для центрального типа
    /// </summary>
    public static class DalritorEntityTypeHelper
    {
        /// <summary>
        ///     Проверяет, является ли тип записи бизнес-сущностью
        /// </summary>
        /// <param name="entityType">Тип записи</param>
        /// <returns>Признак того, является ли тип записи бизнес-сущностью</returns>
        public static bool IsBusinessEntityType(this EntityType entityType)
        {
            // Only ReferenceModelEntityType and its subtypes count as business entities.
            return entityType is ReferenceModelEntityType;
        }

        /// <summary>
        ///     Проверяет, является ли тип записи простой сущностью
        /// </summary>
        /// <param name="entityType">Тип записи</param>
        /// <returns>Признак того, является ли тип записи простой сущностью</returns>
        public static bool IsSimpleEntityType(this EntityType entityType)
        {
            // Only ValueEntityType and its subtypes count as simple entities.
            return entityType is ValueEntityType;
        }
    }
}
