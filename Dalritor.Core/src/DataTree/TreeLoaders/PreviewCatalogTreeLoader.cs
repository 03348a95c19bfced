using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Converters;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities.UserProfiles;
using Dalritor.Core.DataTree.TreeLoaders.CatalogTreeLoader;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.DataTree.TreeLoaders
{
    /// <summary>
    /// Построение дерева имитации справочника для предварительного просмотра профиля.
    /// </summary>
    public class PreviewCatalogTreeLoader : CatalogTreeLoader.CatalogTreeLoader
    {
        /// <summary>
        /// Takes the same services as the base loader and passes them through unchanged, so the
        /// preview builds its tree through the normal catalog loader path.
        /// </summary>
        public PreviewCatalogTreeLoader
        (
            IUserProfileManager userProfileManager,
            IEntityManager entityManager,
            IDataStructService dataStructService,
            IExpressionParsing expressionParsing,
            IListViewSettingsService listViewSettingsService,
            IEntityIconTable entityIconTable,
            IPropertyHierarchyConverter propertyHierarchyConverter
        )

            : base
             (
                 userProfileManager,
                 entityManager,
                 dataStructService,
                 expressionParsing,
                 listViewSettingsService,
                 entityIconTable,
                 propertyHierarchyConverter
             )
        {
        }

        /// <summary>
        /// Получение списка элементов для группы дерева справочника.
        /// </summary>
        /// <param name="options">Параметры построения дерева.</param>
        /// <returns>Список элементов.</returns>
        protected override IEnumerable<IEntity> GetEntities(RetrieveOptions options) =>
            new IEntity[]
            {
                new PreviewEntity(options.EntityType, 1, EntityManager),
                new PreviewEntity(options.EntityType, 2, EntityManager),
                new PreviewEntity(options.EntityType, 3, EntityManager)
            };

        /// <summary>
        /// Получение значения группировки по умолчанию.
        /// </summary>
        /// <param name="isGroupedByRefferenceType">Является ли свойство группировки по умолчанию ссылочным типом?.</param>
        /// <param name="group">Группа значений для группировки.</param>
        /// <returns>Значение группировки по умолчанию.</returns>
        protected override object GetGroupValue(bool isGroupedByRefferenceType, string[] group) => group[0];

        /// <summary>
        /// Получение списка групп- значений группировки по умолчанию.
        /// </summary>
        /// <param name="options">Параметры построения дерева.</param>
        /// <returns>Список групп значений для группировки</returns>
        protected override IEnumerable<string[]> GetGroups(RetrieveOptions options)
        {
            // Only the first grouping property is used; with no grouping properties First() throws
            // InvalidOperationException.
            IRuntimePropertyInfo property = options.PropertiesToGroupBy.First();
            // The caption is built as type caption, a dot and the property caption, so each sample
            // group shows which field the profile groups by.
            string baseCaption = property.ReflectedType.GetCaption() + "." + PropertyUIHelper.GetCaption(property);

            // Each group is a pair: the value at index 0 becomes the group value, and the value at
            // index 1 is a sample name. For a caption "X.Y", group 2 is { "X.Y 2",
            // "X.Y.Наименование 2" }.
            return new string[][]
            {
                new[] { baseCaption + " 1", baseCaption + ".Наименование 1" },
                new[] { baseCaption + " 2", baseCaption + ".Наименование 2" },
                new[] { baseCaption + " 3", baseCaption + ".Наименование 3" }
            };
        }

        /// <summary>
        /// Получение значения сортировки объектов по свойству, указанному в ветке профиля.
        /// </summary>
        /// <param name="fictiveCatalog">Запись со сведениями о псевдонимах для таблиц и свойств в иерархии.</param>
        /// <param name="isGroupedByRefferenceType">Является ли свойство сортировки ссылочным типом?.</param>
        /// <param name="value">Текущее значение свойства сортировки.</param>
        /// <returns>Новое значение свойства сортировки для объекта.</returns>
        protected override object GetSortValue(PropertyHierarchyData fictiveCatalog, bool isGroupedByRefferenceType, object value) =>
            value;

        /// <summary>
        /// Получение списка веток профиля определенного дочернего типа по имени родительского типа.
        /// </summary>
        /// <param name="userProfile">Профиль.</param>
        /// <param name="parentEntityTypeName">Имя родительского типа.</param>
        /// <returns>Список веток профиля определенного дочернего типа.</returns>
        protected override IEnumerable<IUserProfileBranch> GetBranchesForParentType(IUserProfile userProfile, string parentEntityTypeName) =>
            base
                .GetBranchesForParentType(userProfile, parentEntityTypeName)
                .OrderBy(b => b.ManualSort)
                .ThenBy(b => b.BranchName);
    }
}
