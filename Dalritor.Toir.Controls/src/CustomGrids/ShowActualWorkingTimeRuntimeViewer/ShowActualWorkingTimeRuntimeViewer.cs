/*
 * Runtime list viewer for the actual working time view. It takes the container object from the
 * repository settings and builds a view model that loads its data at once through the controller.
 * It returns a control bound to that view model, identified by the viewer type plus the object's
 * UID. The design-time view uses a view model that has no object or controller.
 */
using System.ComponentModel;
using System.Windows;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.Controllers;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.CustomGrids;

namespace Dalritor.Toir.Controls.CustomGrids.ShowActualWorkingTimeRuntimeViewer
{
    /// <summary>
    /// Вьюер актуальных данных.
    /// </summary>
    [DisplayName("Просмотр актуальных данных")]
    public class ShowActualWorkingTimeRuntimeViewer : BaseRuntimeListViewer
    {
        /// <summary>
        /// These services are kept only to build each new view model.
        /// </summary>
        private readonly IShowActualWorkingTimeController _showActualWorkingTimeController;
        private readonly IWpfContextMenuService _contextMenuService;
        private readonly IDataStructService _dataStructService;
        private readonly IEntityRepositoryFactory _entityRepositoryFactory;
        private readonly ISecurityService _securityService;
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IConfigurationService _configurationService;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="showActualWorkingTimeController"></param>
        /// <param name="entityManager"></param>
        /// <param name="contextMenuService">Сервис для работы с контекстными меню.</param>
        public ShowActualWorkingTimeRuntimeViewer(
            IShowActualWorkingTimeController showActualWorkingTimeController,
            IEntityManager entityManager,
            IWpfContextMenuService contextMenuService,
            IDataStructService dataStructService,
            IEntityRepositoryFactory entityRepositoryFactory,
            ISecurityService securityService,
            IUIApplicationService uiApplicationService,
            IConfigurationService configurationService) : base(entityManager)
        {
            _showActualWorkingTimeController = showActualWorkingTimeController;
            _contextMenuService = contextMenuService;
            _dataStructService = dataStructService;
            _entityRepositoryFactory = entityRepositoryFactory;
            _securityService = securityService;
            _uiApplicationService = uiApplicationService;
            _configurationService = configurationService;
        }

        /// <summary>
        /// Создание представления.
        /// </summary>
        /// <param name="entitiesRepository"></param>
        /// <param name="isAsync">Признак того, данные будут загружаться асинхронно. 
        /// Если не указано, определяется автоматически.</param>
        /// <returns></returns>
        protected override FrameworkElement CreateView(IEntitiesRepository<IEntity> entitiesRepository, bool isAsync, bool loadImmediately)
        {
            var controlId = GetType().ToString();

            // A container that is not a BaseRealToirObject gives null. The control id is then just
            // the viewer type name, and the view model receives a null object.
            var aiki = entitiesRepository.Settings.Container as Entities.ToirObjectStructure.BaseRealToirObject;
            if (aiki != null)
            {
                controlId += aiki.UID;
            }

            var viewModel = new ShowActualWorkingTimeViewModel(
                aiki,
                _showActualWorkingTimeController,
                _contextMenuService,
                _dataStructService,
                _entityRepositoryFactory,
                _securityService,
                _uiApplicationService,
                _configurationService);

            // The title is read after the view model's constructor has already run its first
            // refresh.
            return new ShowActualWorkingTimeControl
            {
                DataContext = viewModel,
                ControlId = controlId,
                ControlTitle = viewModel.Title
            };
        }

        /// <summary>
        /// Создание представления для окна дизайна.
        /// </summary>
        /// <returns></returns>
        protected override FrameworkElement CreateDesignTimeDummyView()
        {
            // Design time uses the six-argument constructor, which skips the initial load. The
            // null here fills its context menu service parameter, and the title keeps its
            // placeholder text.
            var viewModel = new ShowActualWorkingTimeViewModel(
                null,
                _dataStructService,
                _entityRepositoryFactory,
                _securityService,
                _uiApplicationService,
                _configurationService);

            return new ShowActualWorkingTimeControl
            {
                DataContext = viewModel
            };
        }
    }
}
