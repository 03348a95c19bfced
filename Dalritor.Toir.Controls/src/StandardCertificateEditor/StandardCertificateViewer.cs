using System.ComponentModel;
using System.Linq;
using System.Windows;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Editors;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;

namespace Dalritor.Toir.Controls.StandardCertificateEditor
{
    /// <summary>
    /// Просмотр типовых справок
    /// </summary>
    [DisplayName("Просмотр типовой справки")]
    public class StandardCertificateViewer : IRuntimeViewer
    {
        /// <summary>
        /// Интерфейс для реализации методов отображения интерфейса пользователя;
        /// отвечает за взаимодействие с окнами, сообщениями и т.п.
        /// </summary>
        private readonly IUIApplicationService _uiApplicationService;

        /// <summary>
        /// Интерфейс для реализации методов, обеспечивающих доступ к модели
        /// </summary>
        private readonly IEntityManager _entityManager;

        /// <summary>
        /// Предоставляет сервис доступа к основным объектам DataStruct-системы
        /// </summary>
        private readonly IDataStructService _dataStructService;

        /// <summary>
        /// Неизменяемый вычислитель выражений, созданых с помощью ЯЗ фильтов
        /// </summary>
        private readonly IExpressionEvaluator _expressionEvaluator;

        /// <summary>
        /// Сервис для разбора выражений, созданных с помощью ЯЗ фильтров
        /// </summary>
        private readonly IExpressionParsing _expressionParsing;

        /// <summary>
        /// Интерфейс для реализации методов, обеспечивающих доступ к пользовательским сущностям
        /// </summary>
        private readonly IUIEntityManager _uiEntityManager;

        /// <summary>
        /// Конвертер для выражений, созданных с помощью ЯЗ фильтров
        /// </summary>
        private readonly IExpressionConverter _expressionConverter;

        /// <summary>
        /// Сервис для проверки правильной структуры выражений, созданных с помощью ЯЗ фильтров.
        /// </summary>
        private readonly IExpressionValidator _expressionValidator;

        /// <summary>
        /// Initializes a new instance of the <see cref="StandardCertificateViewer"/> class.
        /// </summary>
        /// <param name="uiApplicationService">Интерфейс для реализации методов отображения интерфейса пользователя; отвечает за взаимодействие с окнами, сообщениями и т.п.</param>
        /// <param name="entityManager">Интерфейс для реализации методов, обеспечивающих доступ к модели</param>
        /// <param name="dataStructService">Сервис DataStruct</param>
        /// <param name="expressionEvaluator">Неизменяемый вычислитель выражений, созданых с помощью ЯЗ фильтов</param>
        /// <param name="expressionParsing">Сервис для разбора выражений, созданных с помощью ЯЗ фильтров</param>
        /// <param name="uiEntityManager">Интерфейс для реализации методов, обеспечивающих доступ к пользовательским сущностям</param>
        /// <param name="expressionConverter">Конвертер для выражений, созданных с помощью ЯЗ фильтров</param>
        /// <param name="expressionValidator">Сервис для проверки правильной структуры выражений, созданных с помощью ЯЗ фильтров.</param>
        public StandardCertificateViewer(
            IUIApplicationService uiApplicationService,
            IEntityManager entityManager,
            IDataStructService dataStructService,
            IExpressionEvaluator expressionEvaluator,
            IExpressionParsing expressionParsing,
            IUIEntityManager uiEntityManager,
            IExpressionConverter expressionConverter,
            IExpressionValidator expressionValidator)
        {
            // Dependencies are only stored here, never used by the viewer itself; each is passed
            // unchanged into every view model built by GetViewer, so the viewer and the editor
            // hand the view model the same set of services.
            _uiApplicationService = uiApplicationService;
            _entityManager = entityManager;
            _dataStructService = dataStructService;
            _expressionEvaluator = expressionEvaluator;
            _expressionParsing = expressionParsing;
            _uiEntityManager = uiEntityManager;
            _expressionConverter = expressionConverter;
            _expressionValidator = expressionValidator;
        }

        /// <summary>
        /// Может ли визуализация объекта этого типа
        /// </summary>
        /// <param name="context">Тип объекта</param>
        /// <returns>
        /// <c>true</c>, если визуализация возможна, иначе – <c>false</c>
        /// </returns>
        public bool CanView(EntityType context)
        {
            // Matches by type name across the base types as well as the type itself, so any type
            // derived from "Spravka_tipovaya" is also viewable. A null type yields false rather
            // than throwing.
            return context != null && context.GetBaseTypesAndSelf(true).Any(type => type.Name == "Spravka_tipovaya");
        }

        /// <summary>
        /// Визуализация объекта
        /// </summary>
        /// <param name="entity">Объект</param>
        /// <returns>Элемент, которым можно визуализировать объект</returns>
        public UIElement GetViewer(IEntity entity)
        {
            // CanView checks only the entity type's name; an entity whose CLR class is not
            // SpravkaTipovaya still gets here and receives null instead of a viewer.
            if (!(entity is SpravkaTipovaya standardCertificate))
            {
                return null;
            }

            // The same view model as the editor is built, with the current active control as its
            // refreshable owner; that cast yields null when the active control is not refreshable.
            var standardCertificateViewModel = new StandardCertificateEditorViewModel(standardCertificate,
                _uiApplicationService.GetCurrentActiveControl() as IRefreshableControl, _uiApplicationService,
                _entityManager, _dataStructService, _expressionEvaluator, _expressionParsing, _uiEntityManager,
                _expressionConverter, _expressionValidator)
            {
                AllowEdit = false
            };

            // The form gets the view model as its DataContext, so all displayed data comes through
            // bindings.
            return new StandardCertificateEditorForm { DataContext = standardCertificateViewModel };
        }

        /// <summary>
        /// Имя визуализатора
        /// </summary>
        public string Name => "StandardCertificateViewer";
    }
}
