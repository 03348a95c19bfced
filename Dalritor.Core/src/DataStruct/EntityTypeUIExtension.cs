using Dalritor.Core.DataStruct.Meta;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Расширение объектной модели для формирования UI
    /// </summary>
    public static class EntityTypeUIExtension
    {
        /// <summary>
        /// Получить заголовок типа данных
        /// </summary>
        public static string GetCaption(this EntityType entityType)
        {
            // A null type gives an empty caption instead of throwing, so callers can format it
            // directly.
            if (entityType == null)
                return string.Empty;

            return UIMetaProperty.GetDisplayName(entityType);
        }

        /// <summary>
        /// Получить категорию типа данных
        /// </summary>
        public static string GetCategory(this EntityType entityType)
        {
            if (entityType == null)
                return string.Empty;

            return UIMetaProperty.GetCategory(entityType);
        }


        /// <summary>
        /// Получить заголовок справочника
        /// </summary>
        /// <param name="entityType">Тип данных</param>
        /// <returns>Заголовок справочника</returns>
        public static string GetCatalogCaption(this EntityType entityType)
        {
            // A catalog caption is the type caption; null gives an empty string.
            if (entityType == null)
                return string.Empty;

            return entityType.GetCaption();
        }
    
    }
}
