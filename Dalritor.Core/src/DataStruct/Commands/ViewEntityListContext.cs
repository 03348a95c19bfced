using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.ListViews;

namespace Dalritor.Core.DataStruct.Commands
{
    /// <summary>
    /// Контекст отображения списка сущностей
    /// </summary>
    public class ViewEntityListContext
    {
        /// <summary>
        /// Создает экземпляр контекста отображения списка сущностей
        /// </summary>
        /// <param name="collectionProvider">Источник коллекции</param>
        /// <param name="parents">Родитель</param>
        public ViewEntityListContext(IEntitiesRepository<IEntity> collectionProvider, object[] parents) 
            : this(collectionProvider, parents, null, null)
        {
        }

        /// <summary>
        /// Создает экземпляр контекста отображения списка сущностей
        /// </summary>
        /// <param name="collectionProvider">Источник коллекции</param>
        /// <param name="parents">Родитель</param>
        /// <param name="formSettings">Настройки списка</param>
        public ViewEntityListContext(IEntitiesRepository<IEntity> collectionProvider, object[] parents, ListViewSettings formSettings) 
            : this(collectionProvider, parents, formSettings, null)
        {
        }

        /// <summary>
        /// Создает экземпляр контекста отображения списка сущностей
        /// </summary>
        /// <param name="collectionProvider">Источник коллекции</param>
        /// <param name="parents">Родитель</param>
        /// <param name="formSettingsContext">Контекст настроек формы списка</param>
        public ViewEntityListContext(IEntitiesRepository<IEntity> collectionProvider, object[] parents, ListViewFormSettingsContext formSettingsContext) 
            : this(collectionProvider, parents, null, formSettingsContext)
        {
        }

        /// <summary>
        /// Создает экземпляр контекста отображения списка сущностей
        /// </summary>
        /// <param name="collectionProvider">Источник коллекции</param>
        /// <param name="parents">Родитель</param>
        /// <param name="formSettings">Настройки списка</param>
        /// <param name="formSettingsContext">Контекст настроек формы списка</param>
        private ViewEntityListContext(IEntitiesRepository<IEntity> collectionProvider, object[] parents, ListViewSettings formSettings, ListViewFormSettingsContext formSettingsContext)
        {
            // Only one of formSettings and formSettingsContext is set by the public constructors;
            // the other stays null, so callers must check which one is present.
            CollectionProvider = collectionProvider;
            // Parents is stored as given, without a copy, so later changes to the array are
            // visible through this context.
            Parents = parents;
            FormSettings = formSettings;
            FormSettingsContext = formSettingsContext;
        }

        /// <summary>
        /// Источник коллекции
        /// </summary>
        public IEntitiesRepository<IEntity> CollectionProvider { get; private set; }

        /// <summary>
        /// Родитель
        /// </summary>
        public object[] Parents { get; private set; }

        /// <summary>
        /// Настройки списка
        /// </summary>
        public ListViewSettings FormSettings { get; private set; }

        /// <summary>
        /// Контекст настроек формы списка
        /// </summary>
        public ListViewFormSettingsContext FormSettingsContext { get; private set; }

        /// <summary>
        /// Требуется ли добавлять действие в последние действия при открытии списка
        /// </summary>
        public bool LogRecentAction { get; set; }
    }
}
