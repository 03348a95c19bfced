/*
 * Builds the WPF view for a runtime list of initial operating time records. The constructor stores
 * the injected services, and both view builders hand the same instances to an
 * InitialDischargesViewModel that becomes the DataContext of an InitialDischargesControl. At
 * runtime the view model gets the repository's filter; the design-time view model is built without
 * one. Only the entity manager goes to the base class; the viewer keeps every other service just
 * to pass it on.
 */
using System.ComponentModel;
using System.Windows;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.Commands;
using Dalritor.Toir.Entities.Controllers.InitialDischargeViewer;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.CustomGrids;

namespace Dalritor.Toir.Controls.CustomGrids.InitialDischargesViewer
{
    /// <summary>
    /// The same caption is passed as ControlTitle in CreateView.
    /// </summary>
    [DisplayName("Начальные наработки")]
    public class InitialDischargesViewer : BaseRuntimeListViewer
    {
        #region Поля.

        /// <summary>
        /// These fields are read only by the two view builders below, which pass all eight to the
        /// view model in the same order.
        /// </summary>
        private readonly IGuiAircraftCommands _guiAircraftCommands;
        private readonly IUIApplicationService _uiApplicationService;
        private readonly ISecurityService _securityService;
        private readonly IInitialDischargeViewerController _initialDischargeViewerController;
        private readonly IUIEntityManager _uiEntityManager;
        private readonly IWpfContextMenuService _wpfContextMenuService;
        private readonly IEntityRepositoryFactory _entityRepositoryFactory;
        private readonly IConfigurationService _configurationService;

        #endregion

        #region Конструкторы.

        /// <summary>
        /// Конструктор.
        /// </summary>
        public InitialDischargesViewer(IGuiAircraftCommands guiAircraftCommands, IUIApplicationService uiApplicationService, ISecurityService securityService, IEntityManager entityManager,
            IInitialDischargeViewerController initialDischargeViewerController, IUIEntityManager uiEntityManager, IWpfContextMenuService wpfContextMenuService, IEntityRepositoryFactory entityRepositoryFactory, IConfigurationService configurationService)
            : base(entityManager)
        {
            // No argument is checked here, so a null service is stored as is and reaches the view
            // model unchanged. The entity manager is not kept in a field.
            _guiAircraftCommands = guiAircraftCommands;
            _uiApplicationService = uiApplicationService;
            _securityService = securityService;
            _initialDischargeViewerController = initialDischargeViewerController;
            _uiEntityManager = uiEntityManager;
            _wpfContextMenuService = wpfContextMenuService;
            _entityRepositoryFactory = entityRepositoryFactory;
            _configurationService = configurationService;
        }

        #endregion

        #region Переопределенные методы.

        /// <inheritdoc />
        protected override FrameworkElement CreateView(IEntitiesRepository<IEntity> entitiesRepository, bool isAsync, bool loadImmediately)
        {
            // When the repository filter is empty, no view is built and null is returned.
            if (entitiesRepository.Settings.Filter == Expression.Empty)
            {
                return null;
            }
           // The repository filter is handed to the view model; the repository itself is not
           // passed on.
           var vm = new InitialDischargesViewModel(entitiesRepository.Settings.Filter, _guiAircraftCommands, _uiApplicationService, _securityService, _initialDischargeViewerController,
                _uiEntityManager, _wpfContextMenuService, _entityRepositoryFactory, _configurationService);
            // ControlId comes from GetType, so a class derived from this viewer would get its own
            // id rather than this class name.
            return new InitialDischargesControl
            {
                DataContext = vm,
                ControlId = GetType().ToString(),
                ControlTitle = "Начальные наработки"
            };
        }

        /// <summary>
        /// The design-time view uses the view model constructor that takes no filter.
        /// </summary>
        protected override FrameworkElement CreateDesignTimeDummyView()
        {
            // This view model gets no filter, so the design-time view does not depend on any
            // repository.
            var vm = new InitialDischargesViewModel(_guiAircraftCommands, _uiApplicationService, _securityService, _initialDischargeViewerController, _uiEntityManager, 
                _wpfContextMenuService, _entityRepositoryFactory, _configurationService);
            // Unlike the runtime view, this control gets no ControlId or ControlTitle, so those
            // keep whatever defaults InitialDischargesControl gives them.
            return new InitialDischargesControl { DataContext = vm };
        }

        #endregion
    }
}
