/*
 * Plugs the TOiR visual elements into the host application as a securable UI module. The
 * constructor only stores the services handed in by the container. Nothing is used until the host
 * calls Initialize. Initialize builds six custom grid viewers from those services, registers each
 * with the collection viewers provider under a "Toir/..." key, and then hands control to the base
 * module. RegisterScriptActions exposes three named script actions, each a thin wrapper that
 * forwards to the aircraft command service with fixed leading arguments.
 */
using System;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Module;
using Dalritor.Core.Security;
using Dalritor.Core.Security.Modules;
using Dalritor.Toir.Controls.CustomGrids.BaseElementOfRealToirObjectStructureListViewer;
using Dalritor.Toir.Controls.CustomGrids.CertificateListViewer;
using Dalritor.Toir.Controls.CustomGrids.InitialDischargesViewer;
using Dalritor.Toir.Controls.CustomGrids.ResourcesAccountingCardViewer;
using Dalritor.Toir.Controls.CustomGrids.ShowActualWorkingTimeRuntimeViewer;
using Dalritor.Toir.Entities.Commands;
using Dalritor.Toir.Entities.Controllers;
using Dalritor.Toir.Entities.Controllers.BaseElementOfRealToirObjectStructureList;
using Dalritor.Toir.Entities.Controllers.CertificateListViewer;
using Dalritor.Toir.Entities.Controllers.InitialDischargeViewer;
using Dalritor.Toir.Entities.Controllers.ResourcesAccountingCard;
using Dalritor.Toir.Controls.CustomGrids.ShowHistoricalWorkingTimeRuntimeViewer;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.Module;

namespace Dalritor.Toir.Controls
{
    /// <summary>
    /// Модуль Dalritor.Toir.Controls.
    /// </summary>
    public class ToirControlsModule : UiSecurableModule
    {
        /// <summary>
        /// Services kept for Initialize and the script actions. Each viewer receives its own subset
        /// of them, so one field here may feed several viewers and changing its registration
        /// affects all of them.
        /// </summary>
        private readonly IGuiAircraftCommands _guiAircraftCommands;
        private readonly IEntityManager _entityManager;
        private readonly IDataStructService _dataStructService;

        private readonly ICustomCollectionViewersProvider _customCollectionViewersProvider;
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IShowActualWorkingTimeController _showActualWorkingTimeController;
        private readonly ICertificateListViewerController _certificateListViewerController;
        private readonly IResourcesAccountingCardController _resourcesAccountingCardController;
        private readonly IBaseElementOfRealToirObjectStructureListController _baseElementOfRealToirObjectStructureListController;
        private readonly IInitialDischargeViewerController _initialDischargeViewerController;
        private readonly IEntityCommandFactory _entityCommandFactory;
        private readonly IEntityRepositoryFactory _entityRepositoryFactory;
        private readonly IUIEntityManager _uiEntityManager;
        private readonly IWpfContextMenuService _wpfContextMenuService;
        private readonly IAppCommandService _appCommandService;
        private readonly IConfigurationService _configurationService;

        /// <summary>
        /// Конструктор модуля Dalritor.Toir.Controls.
        /// </summary>
        /// <param name="securityService">Сервис безопасности</param>
        /// <param name="guiAircraftCommands">Доступ к функциям работы с ВС. Обеспечивает доступ через UI</param>
        /// <param name="entityManager">Менеджер сущностей UI</param>
        /// <param name="dataStructService">Сервис доступа к DataStruct</param>
        /// <param name="customCollectionViewersProvider">Поставщик специальных представлений для коллекций</param>
        /// <param name="uiApplicationService">Функции работы с UI</param>
        /// <param name="showActualWorkingTimeController">Контроллер просмотра актуальных временных данных</param>
        /// <param name="certificateListViewerController">Контроллер просмотра формуляров ресурсов</param>
        /// <param name="resourcesAccountingCardController">Контроллер просмотра карточек учета ресурса</param>
        /// <param name="baseElementOfRealToirObjectStructureListController">Контроллер просмотра грида с расчитанными данными принимаего участие в расчете </param>
        /// <param name="initialDischargeViewerController">Контроллер просмотра грида с записями нарабоки</param>
        /// <param name="entityCommandFactory">Фабрика команд сущностей</param>
        /// <param name="entityRepositoryFactory">Фабрика репозиториев сущностей</param>
        /// <param name="uiEntityManager"> Ui менеджер сущностей</param>
        /// <param name="wpfContextMenuService">Сервис для работы с контестным меню</param>
        /// <param name="appCommandService">Сервис для работы с Ribbon кнопками</param>
        public ToirControlsModule(ISecurityService securityService, IGuiAircraftCommands guiAircraftCommands, IEntityManager entityManager, IDataStructService dataStructService,
                                  ICustomCollectionViewersProvider customCollectionViewersProvider, IUIApplicationService uiApplicationService, IShowActualWorkingTimeController showActualWorkingTimeController,
                                  ICertificateListViewerController certificateListViewerController, IResourcesAccountingCardController resourcesAccountingCardController,
                                  IBaseElementOfRealToirObjectStructureListController baseElementOfRealToirObjectStructureListController, IInitialDischargeViewerController initialDischargeViewerController, IEntityCommandFactory entityCommandFactory,
                                  IEntityRepositoryFactory entityRepositoryFactory, IUIEntityManager uiEntityManager, IWpfContextMenuService wpfContextMenuService, IAppCommandService appCommandService, IConfigurationService configurationService)
            : base(securityService)
        {
            // Plain assignments with no null checks, so a missing service only shows up when
            // Initialize or a script action first uses it. securityService goes to the base class
            // and is read back through the SecurityService property.
            _guiAircraftCommands = guiAircraftCommands;
            _entityManager = entityManager;
            _dataStructService = dataStructService;

            _customCollectionViewersProvider = customCollectionViewersProvider;
            _uiApplicationService = uiApplicationService;
            _showActualWorkingTimeController = showActualWorkingTimeController;
            _certificateListViewerController = certificateListViewerController;
            _resourcesAccountingCardController = resourcesAccountingCardController;
            _baseElementOfRealToirObjectStructureListController = baseElementOfRealToirObjectStructureListController;
            _initialDischargeViewerController = initialDischargeViewerController;
            _entityCommandFactory = entityCommandFactory;
            _entityRepositoryFactory = entityRepositoryFactory;
            _uiEntityManager = uiEntityManager;
            _wpfContextMenuService = wpfContextMenuService;
            _appCommandService = appCommandService;
            _configurationService = configurationService;
        }

        /// <inheritdoc/>
        public override IModuleInfo ModuleInfo => new ModuleInfo("ToirControlsModule", "Модуль визуальных элементов ТОиР");

        /// <inheritdoc/>
        public override void Initialize()
        {
            // Each viewer is constructed exactly once, here, and that single instance is handed to
            // the provider. The key string is what the provider stores it under, so changing a key
            // changes the name any other code must use to reach the viewer.
            _customCollectionViewersProvider.RegisterCustomListView("Toir/ShowActualWorkingTimeRuntimeViewer",
            new ShowActualWorkingTimeRuntimeViewer(_showActualWorkingTimeController, _entityManager, _wpfContextMenuService, _dataStructService, _entityRepositoryFactory, SecurityService, _uiApplicationService, _configurationService));

            // Unlike the actual-time viewer above, the historical one takes no controller and is
            // built only from the shared services.
            _customCollectionViewersProvider.RegisterCustomListView("Toir/ShowHistoricalWorkingTimeRuntimeViewer",
            new ShowHistoricalWorkingTimeRuntimeViewer(_entityManager, _wpfContextMenuService, _dataStructService, _entityRepositoryFactory, SecurityService, _uiApplicationService, _configurationService));

            // The certificate viewer is the only one here given the entity command factory. It
            // also receives the aircraft commands and the UI entity manager.
            _customCollectionViewersProvider.RegisterCustomListView("Toir/CertificateListViewer",
            new CertificateListViewer(_uiApplicationService, SecurityService, _guiAircraftCommands, _dataStructService, _certificateListViewerController, _entityCommandFactory, _uiEntityManager, _entityRepositoryFactory, _wpfContextMenuService, _configurationService));

            // The resources accounting card viewer gets its own controller plus the plain entity
            // manager and the repository factory, but no data struct service.
            _customCollectionViewersProvider.RegisterCustomListView("Toir/ResourcesAccountingCardViewer",
            new ResourcesAccountingCardViewer(_uiApplicationService, _entityManager, _resourcesAccountingCardController, _wpfContextMenuService, _entityRepositoryFactory, SecurityService, _configurationService));

            // The structure list viewer is the only one given the app command service, and unlike
            // most of the others it receives no repository factory.
            _customCollectionViewersProvider.RegisterCustomListView("Toir/BaseElementOfRealToirObjectStructureListViewer",
            new BaseElementOfRealToirObjectStructureListViewer(_uiApplicationService, _entityManager, _baseElementOfRealToirObjectStructureListController, _wpfContextMenuService, _appCommandService, SecurityService, _configurationService));

            // Like the certificate viewer, the initial discharges viewer is given both the
            // aircraft commands and the UI entity manager along with its own controller.
            _customCollectionViewersProvider.RegisterCustomListView("Toir/InitialDischargesViewer",
            new InitialDischargesViewer(_guiAircraftCommands, _uiApplicationService, SecurityService, _entityManager, _initialDischargeViewerController, _uiEntityManager, _wpfContextMenuService, _entityRepositoryFactory, _configurationService));

            // Base initialization runs only after all six registrations, so anything the base
            // class does at this point already finds the viewers registered.
            base.Initialize();
        }

        /// <summary>
        /// Registers three actions by name, and the names are the identifiers scripts call them by.
        /// Base registration runs last, so the base class adds its actions to the same repository
        /// afterwards.
        /// </summary>
        public override void RegisterScriptActions(IScriptActionRepository scriptActions)
        {
            scriptActions.RegisterAction("ToirFullCertificateRecalculate",
                                         ToirFullCertificateRecalculate);
            // The explicit Action<string> wrapper gives this method group a concrete delegate type
            // that carries the aircraft name filter argument from the script.
            scriptActions.RegisterAction("ToirTestFullCertificatesRecalculateOnCertainAircraft",
                                         new Action<string>(ToirTestFullCertificatesRecalculateOnCertainAircraft));

            scriptActions.RegisterAction("GetStandardDetailDuplicates",
                                         GetStandardDetailDuplicates);

            base.RegisterScriptActions(scriptActions);
        }

        /// <summary>
        /// Passes null and false as the first two arguments, the same pair the filtered variant
        /// below uses, so the two actions differ only in the aircraft name filter.
        /// </summary>
        private void ToirFullCertificateRecalculate()
        {
            _guiAircraftCommands.FullCertificatesDeliver(null, false);
        }

        private void ToirTestFullCertificatesRecalculateOnCertainAircraft(string aircraftNameFilter)
        {
            // The filter string received from the script is passed through unchanged as the third
            // argument.
            _guiAircraftCommands.TestFullCertificatesDeliverOnCertainAircraft(null, false, aircraftNameFilter);
        }

        private void GetStandardDetailDuplicates()
        {
            // Forwards with no arguments; nothing is returned to the calling script.
            _guiAircraftCommands.GetStandardDetailDuplicates();
        }
    }
}
