/*
 * Turns a runtime list viewer request into a CertificateListViewerForm whose DataContext is a
 * CertificateListViewerViewModel. The constructor only stores the injected services. CreateView
 * later passes all of them to the view model, together with the aircraft taken from the repository
 * settings container and the control that is active at that moment. CreateDesignTimeDummyView
 * builds the same form through another view model overload, with no aircraft and no active
 * control, and leaves the control identifier and title unset.
 */
using System.ComponentModel;
using System.Windows;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.Commands;
using Dalritor.Toir.Entities.Controllers.CertificateListViewer;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.CustomGrids;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;

namespace Dalritor.Toir.Controls.CustomGrids.CertificateListViewer
{
    [DisplayName("Список справок о налете")]
    public class CertificateListViewer : BaseRuntimeListViewer
    {
        /// <summary>
        /// These services are kept only to be handed to each view model that CreateView or
        /// CreateDesignTimeDummyView creates; none of them is called directly in this class.
        /// </summary>
        private readonly IUIApplicationService _uiApplicationService;
        private readonly ISecurityService _securityService;
        private readonly IGuiAircraftCommands _guiAircraftCommands;
        private readonly IDataStructService _dataStructService;
        private readonly ICertificateListViewerController _certificateListViewerController;
        private readonly IEntityCommandFactory _entityCommandFactory;
        private readonly IEntityRepositoryFactory _entityRepositoryFactory;
        private readonly IWpfContextMenuService _wpfContextMenuService;
        private readonly IConfigurationService _configurationService;

        /// <summary>
        /// IUIEntityManager is not stored: only its EntityManager goes to the base class, while the
        /// other services are kept for the view models.
        /// </summary>
        public CertificateListViewer(
            IUIApplicationService uiApplicationService,
            ISecurityService securityService,
            IGuiAircraftCommands guiAircraftCommands,
            IDataStructService dataStructService,
            ICertificateListViewerController certificateListViewerController,
            IEntityCommandFactory entityCommandFactory,
            IUIEntityManager uiEntityManager,
            IEntityRepositoryFactory entityRepositoryFactory,
            IWpfContextMenuService wpfContextMenuService,
            IConfigurationService configurationService)
            : base(uiEntityManager.EntityManager)
        {
            _uiApplicationService = uiApplicationService;
            _securityService = securityService;
            _guiAircraftCommands = guiAircraftCommands;
            _dataStructService = dataStructService;
            _certificateListViewerController = certificateListViewerController;
            _entityCommandFactory = entityCommandFactory;
            _entityRepositoryFactory = entityRepositoryFactory;
            _wpfContextMenuService = wpfContextMenuService;
            _configurationService = configurationService;
        }

        protected override FrameworkElement CreateView(IEntitiesRepository<IEntity> entitiesRepository, bool isAsync, bool loadImmediately)
        {
            // The as cast yields null both when there is no container and when the container is
            // not an Aircraft; in that case the view model receives true as its second argument.
            var aircraft = entitiesRepository.Settings.Container as Aircraft;

            // Captured once when the view is created; if the active control does not implement
            // IRefreshableControl, the view model gets null.
            var activeControl = _uiApplicationService.GetCurrentActiveControl() as IRefreshableControl;

            var viewModel = new CertificateListViewerViewModel(aircraft, aircraft == null, activeControl, _uiApplicationService, _securityService, _guiAircraftCommands, _certificateListViewerController, _dataStructService, _entityCommandFactory, _entityRepositoryFactory, _wpfContextMenuService, _configurationService);
            // ControlId joins the type name with the aircraft UID, so each aircraft gets its own
            // id, and with no aircraft the null UID adds nothing; the title gets the aircraft's
            // text only when an aircraft is present.
            var control = new CertificateListViewerForm { DataContext = viewModel, ControlId = GetType().ToString() + aircraft?.UID, ControlTitle = "Список справок о налете" + (aircraft == null ? "" : " для " + aircraft) };
            return control;
        }

        protected override FrameworkElement CreateDesignTimeDummyView()
        {
            var viewModel = new CertificateListViewerViewModel((IRefreshableControl)null, _uiApplicationService, _securityService, _guiAircraftCommands, _certificateListViewerController, _dataStructService, _entityCommandFactory, _entityRepositoryFactory, _wpfContextMenuService, _configurationService);
            var control = new CertificateListViewerForm { DataContext = viewModel };
            return control;
        }
    }
}
