/*
 * Builds the list of administration console commands for express reports, exposing them under the
 * same owner name that ManageReportsAppCommand passes to its base class. The constructor only
 * stores the injected services, and GetCommands reads them on each call. GetCommands first checks
 * the current user's execution right on the report editor security object, then looks up each
 * command's configured description by name. A command is created only when its description is
 * found. ManageReportsAppCommand receives nearly every stored service so it can build the report
 * list view model, while CreateNewReportAppCommand takes only four arguments.
 */
using System.Collections.Generic;
using Dalritor.Core.Dependency;
using Dalritor.Core.LongOperation;
using Dalritor.Core.Security;
using Dalritor.ExpressReport.Gui.Commands;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.Grid;

namespace Dalritor.ExpressReport.Gui.Administration.AppCommands
{
    /// <summary>
    /// Поставщик команд административной консоли по ExpressReport
    /// </summary>
    public class ExpressReportAppCommandProvider : IAppCommandProvider
    {
        #region Private fields

        /// <summary>
        /// These services are held only to be forwarded into the commands built by GetCommands;
        /// this class itself calls only the security service and the command configuration service.
        /// </summary>
        private readonly IUIApplicationService _uiApplicationService;
        private readonly ISecurityService _securityService;
        private readonly Core.DataStruct.StandardEntities.Repository.ISysUserRepository _sysUserRepository;
        private readonly IReportManager _reportManager;
        private readonly ILongOperationExecutor _longOperationExecutor;
        private readonly IWpfContextMenuService _wpfContextMenuService;
        private readonly ICommandsConfigurationService _commandsConfigurationService;
        private readonly Core.Common.Interfaces.IConfigurationService _configurationService;
        private readonly IDalritorDependencyService _dalritorDependencyService;
        private readonly IReportUIGenerator _reportUIGenerator;
        private readonly IReportWizardFormFactory _reportWizardFormFactory;
        private readonly Core.DataStruct.Services.IDataStructService _dataStructService;
        private readonly IEntitiesGridFactory _entitiesFactory;
        private readonly Core.DataStruct.EntityCollections.IEntityRepositoryFactory _entityRepositoryFactory;
        private readonly Core.Common.Interfaces.IListViewSettingsService _listViewSettingsService;
        private readonly IEntityCommandFactory _entityCommandFactory;

        #endregion

        #region Constructors

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="uiApplicationService">Управление встраиваемыми элементами приложения (контролами)</param>
        /// <param name="securityService">Сервис секурности</param>
        /// <param name="sysUserRepository">Репозиторий пользователей системы</param>
        /// <param name="reportManager">Менеджер отчётов</param>
        /// <param name="longOperationExecutor">Сервис выполнения длительных операций</param>
        /// <param name="wpfContextMenuService">Сервис работы с контекстным меню</param>
        /// <param name="commandsConfigurationService">Сервис конфигурирования команд</param>
        /// <param name="configurationService">Сервис конфигурации</param>
        /// <param name="dalritorDependencyService">Сервис зависимостей</param>
        /// <param name="reportUIGenerator">Генератор UI для отчётов</param>
        /// <param name="dataStructService">Сервис для работы с данными</param>
        /// <param name="listViewSettingsService">Сервис настроек табличных представлений</param>
        public ExpressReportAppCommandProvider(
            IUIApplicationService uiApplicationService,
            ISecurityService securityService,
            Core.DataStruct.StandardEntities.Repository.ISysUserRepository sysUserRepository,
            IReportManager reportManager,
            ILongOperationExecutor longOperationExecutor,
            IWpfContextMenuService wpfContextMenuService,
            ICommandsConfigurationService commandsConfigurationService,
            Core.Common.Interfaces.IConfigurationService configurationService,
            IDalritorDependencyService dalritorDependencyService,
            IReportUIGenerator reportUIGenerator,
            IReportWizardFormFactory reportWizardFormFactory,
            Core.DataStruct.Services.IDataStructService dataStructService,
            IEntitiesGridFactory entitiesFactory,
            Core.DataStruct.EntityCollections.IEntityRepositoryFactory entityRepositoryFactory,
            Core.Common.Interfaces.IListViewSettingsService listViewSettingsService,
            IEntityCommandFactory entityCommandFactory)
        {
            // No argument is checked here; each value is stored as is and later handed unchanged
            // to the commands built in GetCommands.
            _uiApplicationService = uiApplicationService;
            _securityService = securityService;
            _sysUserRepository = sysUserRepository;
            _reportManager = reportManager;
            _longOperationExecutor = longOperationExecutor;
            _wpfContextMenuService = wpfContextMenuService;
            _commandsConfigurationService = commandsConfigurationService;
            _configurationService = configurationService;
            _dalritorDependencyService = dalritorDependencyService;
            _reportUIGenerator = reportUIGenerator;
            _reportWizardFormFactory = reportWizardFormFactory;
            _dataStructService = dataStructService;
            _entitiesFactory = entitiesFactory;
            _entityRepositoryFactory = entityRepositoryFactory;
            _listViewSettingsService = listViewSettingsService;
            _entityCommandFactory = entityCommandFactory;
        }
        #endregion

        #region IAppCommandProvider

        /// <summary>
        /// Возвращает команды из заданного провайдером списка
        /// </summary>
        public IEnumerable<IAppCommand> GetCommands()
        {
            // A new list and new command instances are created on every call, so two calls return
            // distinct command objects, and the list may be empty.
            List<IAppCommand> appCommands = new List<IAppCommand>();

            // The right is checked once, when the list is built, and gates both commands: without
            // execution rights on the report editor object nothing is added and an empty list is
            // returned. ManageReportsAppCommand tests the same right again in its can-execute
            // check, so a later change of rights still affects whether it can run.
            if (_securityService.IsSecurityAllowed(SecurityObject.ReportsEditorSO, SecurityRightTypes.Execution, false))
            {
                // When the lookup by name returns null, the manage command is skipped without
                // error, and the create command below is still looked up on its own.
                var commandDescription = _commandsConfigurationService.GetCommandDescription("ManageReports");

                if (commandDescription != null)
                {
                    // The arguments must follow the ManageReportsAppCommand constructor order,
                    // which differs from this class's own order; for example, commandDescription
                    // sits between the context menu service and the configuration service. Every
                    // service passed here except the description ends up in the report list view
                    // model that the command creates.
                    appCommands.Add(new ManageReportsAppCommand(
                        _securityService,
                        _sysUserRepository,
                        _reportManager,
                        _uiApplicationService,
                        _longOperationExecutor,
                        _wpfContextMenuService,
                        commandDescription,
                        _configurationService,
                        _dalritorDependencyService, 
                        _reportUIGenerator,
                        _reportWizardFormFactory, 
                        _dataStructService,
                        _entitiesFactory,
                        _entityRepositoryFactory,
                        _listViewSettingsService,
                        _commandsConfigurationService,
                        _entityCommandFactory));
                }

                var createCommandDescription = _commandsConfigurationService.GetCommandDescription("CreateNewReport");
                if (createCommandDescription != null)
                {
                    // The create command's constructor takes only the security service, the UI
                    // application service, the wizard form factory and its description, so the
                    // other stored services are not passed.
                    appCommands.Add(new CreateNewReportAppCommand(_securityService, _uiApplicationService, _reportWizardFormFactory, createCommandDescription));
                }
            }

            // When both commands are present, the manage command comes first and the create
            // command second.
            return appCommands;
        }

        /// <summary>
        /// Возвращает имя владельца набора команд
        /// </summary>
        public string Owner
        {
            // This string equals the owner that ManageReportsAppCommand gives to AppCommandBase,
            // so the provider and the command it builds report the same owner.
            get { return "ExpressReportGuiModule"; }
        }

        #endregion
    }
}
