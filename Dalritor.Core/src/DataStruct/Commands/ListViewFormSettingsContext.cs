using Dalritor.Core.DataStruct.ListViews;

namespace Dalritor.Core.DataStruct.Commands
{
    /// <summary>
    /// Контекст настроек формы списка
    /// </summary>
    public class ListViewFormSettingsContext
    {
        /// <summary>
        /// Создает экземпляр контекста настроек формы списка
        /// </summary>
        /// <param name="entityType">Тип сущностей</param>
        /// <param name="formSettings">Настройки формы</param>
        /// <param name="propertyName">Имя свойства с массивом сущностей</param>
        public ListViewFormSettingsContext(EntityType entityType, ListViewSettings formSettings, string propertyName)
        {
            // The context keeps the entity type, the form settings and the name of the property
            // that holds the entity array together, so a list form can be built for that property.
            EntityType = entityType;
            FormSettings = formSettings;
            PropertyName = propertyName;
        }

        /// <summary>
        /// Тип сущностей
        /// </summary>
        public EntityType EntityType { get; private set; }

        /// <summary>
        /// Настройки формы
        /// </summary>
        public ListViewSettings FormSettings { get; private set; }

        /// <summary>
        /// Имя свойства с массивом сущностей
        /// </summary>
        public string PropertyName { get; private set; }
    }
}
