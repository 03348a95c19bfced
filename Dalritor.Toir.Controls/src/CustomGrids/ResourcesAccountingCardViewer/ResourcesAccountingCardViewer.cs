/*
 * Runtime list viewer that shows the resource accounting card. It creates a view model from the
 * repository's filter and container object plus the injected services. It then pairs that view
 * model with the form and shares the form's refresh command with it. A separate design-time path
 * builds the form over a view model that has no filter or object.
 */
using System.ComponentModel;
using System.Windows;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.Security;
using Dalritor.Toir.Controls.CertificateEditor;
using Dalritor.Toir.Entities.Controllers.ResourcesAccountingCard;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.CustomGrids;

namespace Dalritor.Toir.Controls.CustomGrids.ResourcesAccountingCardViewer
{
    /// <summary>
    /// Вьюер "Карточка учёта ресурсов".
    /// </summary>
    [DisplayName("Карточка учёта ресурсов")]
    public class ResourcesAccountingCardViewer : BaseRuntimeListViewer
    {
        /// <summary>
        /// These services are only stored here and passed to each view model this viewer creates.
        /// </summary>
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IResourcesAccountingCardController _resourcesAccountingCardController;
        private readonly IWpfContextMenuService _contextMenuService;
        private readonly IEntityRepositoryFactory _entityRepositoryFactory;
        private readonly ISecurityService _securityService;
        private readonly IConfigurationService _configurationService;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="entityManager">Сервис менеджеров загрузки данных.</param>
        /// <param name="uiApplicationService">Сервис Ui приложения.</param>
        /// <param name="resourcesAccountingCardController"></param>
        /// <param name="contextMenuService"></param>
        /// <param name="entityRepositoryFactory"></param>
        /// <param name="securityService"></param>
        public ResourcesAccountingCardViewer(
            IUIApplicationService uiApplicationService,
            IEntityManager entityManager,
            IResourcesAccountingCardController resourcesAccountingCardController,
            IWpfContextMenuService contextMenuService,
            IEntityRepositoryFactory entityRepositoryFactory,
            ISecurityService securityService,
            IConfigurationService configurationService) : base(entityManager)
        {
            _uiApplicationService = uiApplicationService;
            _resourcesAccountingCardController = resourcesAccountingCardController;
            _contextMenuService = contextMenuService;
            _entityRepositoryFactory = entityRepositoryFactory;
            _securityService = securityService;
            _configurationService = configurationService;
        }

        /// <summary>
        /// Создаёт представление карточки учёта ресурсов.
        /// </summary>
        /// <param name="entitiesRepository">Репозиторий объектов карточки учёта ресурсов.</param>
        /// <param name="isAsync">Признак того, данные будут загружаться асинхронно. 
        /// Если не указано, определяется автоматически.</param>
        /// <param name="loadImmediately">Признак того, что репозиторий будет загружен.</param>
        /// <returns>Представление.</returns>
        protected override FrameworkElement CreateView(IEntitiesRepository<IEntity> entitiesRepository, bool isAsync, bool loadImmediately)
        {
            // The container becomes null when it is not a BaseRealToirObject. The view model then
            // receives null for the object alongside the filter.
            var aiki = entitiesRepository.Settings.Container as BaseRealToirObject;
            var viewModel = new ResourcesAccountingCardViewModel(
                entitiesRepository.Settings.Filter,
                aiki,
                _uiApplicationService,
                _resourcesAccountingCardController,
                _contextMenuService,
                _entityRepositoryFactory,
                _securityService,
                _configurationService);

            // ControlId joins the viewer type name with the object's UID. For a null object, the
            // null-conditional gives null and the concatenation adds nothing, leaving only the
            // type name.
            var view = new ResourcesAccountingCardForm
            {
                DataContext = viewModel,
                ControlId = GetType().ToString() + aiki?.UID,
                ControlTitle = viewModel.Title
            };

            // Giving the view model the form's command means a refresh started from the view model
            // also rebuilds the grid's bands and columns, not just the data.
            viewModel.RefreshCommand = view.RefreshCommand;

            return view;
        }

        /// <summary>
        /// Создает представление карточки учета ресурсов для окна дизайна.
        /// </summary>
        /// <returns>Представление.</returns>
        protected override FrameworkElement CreateDesignTimeDummyView()
        {
            // Design-time views use the constructor without filter or object, so no repository
            // data is involved.
            var viewModel = new ResourcesAccountingCardViewModel(
                _uiApplicationService,
                _resourcesAccountingCardController,
                _contextMenuService,
                _entityRepositoryFactory,
                _securityService,
                _configurationService);

            return new ResourcesAccountingCardForm
            {
                DataContext = viewModel
            };
        }
    }
}
