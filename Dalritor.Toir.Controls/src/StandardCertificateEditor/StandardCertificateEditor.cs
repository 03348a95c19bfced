using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.EntityFilter;
using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;
using Dalritor.Core.DataStruct.Editors;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.ModelServices.Interfaces;
using Dalritor.ModelServices;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Log;
using Dalritor.Wpf.Controls.Controls;

namespace Dalritor.Toir.Controls.StandardCertificateEditor
{
    /// <summary>
    /// Редактор типовых справок
    /// </summary>
    [DisplayName("Редактор типовой справки")]
    public class StandardCertificateEditor : IRuntimeEditor
    {
        /// <summary>
        /// Интерфейс для реализации методов отображения интерфейса пользователя;
        /// отвечает за взаимодействие с окнами, сообщениями и т.п.
        /// </summary>
        private readonly IUIApplicationService _uiApplicationService;

        /// <summary>
        /// Сервис для работы с логом модели
        /// </summary>
        private readonly IModelLogService _modelLogService;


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
        /// Инициализирует новый экземпляр класса <see cref="StandardCertificateEditor"/>
        /// </summary>
        /// <param name="uiApplicationService">Интерфейс для реализации методов отображения интерфейса пользователя;
        /// отвечает за взаимодействие с окнами, сообщениями и т.п.</param>
        /// <param name="modelLogService">Сервис для работы с логом модели</param>
        /// <param name="entityManager">Интерфейс для реализации методов, обеспечивающих доступ к модели</param>
        /// <param name="dataStructService">Сервис DataStruct</param>
        /// <param name="expressionEvaluator">Неизменяемый вычислитель выражений, созданых с помощью ЯЗ фильтов</param>
        /// <param name="expressionParsing">Сервис для разбора выражений, созданных с помощью ЯЗ фильтров</param>
        /// <param name="uiEntityManager">Интерфейс для реализации методов, обеспечивающих доступ к пользовательским сущностям</param>
        /// <param name="expressionConverter">Конвертер для выражений, созданных с помощью ЯЗ фильтров</param>
        /// <param name="expressionValidator">Сервис для проверки правильной структуры выражений, созданных с помощью ЯЗ фильтров.</param>
        public StandardCertificateEditor(
            IUIApplicationService uiApplicationService,
            IModelLogService modelLogService,
            IEntityManager entityManager,
            IDataStructService dataStructService,
            IExpressionEvaluator expressionEvaluator,
            IExpressionParsing expressionParsing,
            IUIEntityManager uiEntityManager,
            IExpressionConverter expressionConverter,
            IExpressionValidator expressionValidator)
        {
            // Dependencies are only stored and forwarded; the log service is the one this editor
            // uses beyond what the viewer needs.
            _uiApplicationService = uiApplicationService;
            _modelLogService = modelLogService;
            _entityManager = entityManager;
            _dataStructService = dataStructService;
            _expressionEvaluator = expressionEvaluator;
            _expressionParsing = expressionParsing;
            _uiEntityManager = uiEntityManager;
            _expressionConverter = expressionConverter;
            _expressionValidator = expressionValidator;
        }

        /// <summary>
        /// Возвращает редактор для объекта.
        /// </summary>
        /// <param name="standardCertificate">Объект, для которого ищется редактор.</param>
        private UserControl GetEditor(SpravkaTipovaya standardCertificate)
        {
            // A null certificate, including an entity of another class passed in by the public
            // overload, yields no editor and writes no log entry.
            if (standardCertificate == null)
            {
                return null;
            }

            ((ILogService) _modelLogService).AddLogAction(
                LogAction.EditStandardCertificate,
                ToirLogMessage.GetMessage(
                    ToirLogAction.EditStandardCertificate,
                    ToirLogActionStage.Start,
                    standardCertificate));

            // Unlike the viewer, AllowEdit is left at its default here, so this form is the
            // editable variant.
            var standardCertificateViewModel = new StandardCertificateEditorViewModel(standardCertificate,
                _uiApplicationService.GetCurrentActiveControl() as Dalritor.Wpf.Controls.DataStruct.Interfaces.IRefreshableControl, _uiApplicationService,
                _entityManager, _dataStructService, _expressionEvaluator, _expressionParsing, _uiEntityManager,
                _expressionConverter, _expressionValidator);

            // The form receives the view model as DataContext; the log entry above records only
            // the opening stage, and nothing in this class records when editing ends.
            return new StandardCertificateEditorForm { DataContext = standardCertificateViewModel };
        }

        /// <summary>
        /// Возвращает значение, определяющее, может ли редактор редактировать объекты данного типа.
        /// </summary>
        /// <param name="context">Тип объекта.</param>
        /// <returns>
        /// <c>true</c>, если редактор может редактировать объекты данного типа, иначе – <c>false</c>.
        /// </returns>
        public bool CanEdit(EntityType context)
        {
            // Same test as the viewer: the type itself or any base type must be named
            // "Spravka_tipovaya", and a null type gives false.
            return context != null && context.GetBaseTypesAndSelf(true).Any(type => type.Name == "Spravka_tipovaya");
        }

        /// <summary>
        /// Возвращает редактор для объекта.
        /// </summary>
        /// <param name="entity">Объект, для которого ищется редактор.</param>
        /// <param name="filter">Фильтр.</param>
        /// <param name="parentControl">Открывающий контрол - элемент, из которого вызывается редактор</param>
        /// <returns>
        /// Элемент пользовательского интерфейса, который может использоваться для редактирования <paramref name="entity"/>.
        /// </returns>
        public UIElement GetEditor(IEntity entity, Expression filter, object parentControl)
        {
            // The filter and parent control are ignored; only the entity is used, cast with "as"
            // so that a mismatched class leads to null rather than an exception.
            return GetEditor(entity as SpravkaTipovaya);
        }

        /// <summary>
        /// Имя – уникальный идентификатор редактора.
        /// </summary>
        public string Name => "StandardCertificateEditor";
    }
}
