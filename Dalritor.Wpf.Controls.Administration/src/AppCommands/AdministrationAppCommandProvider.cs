/*
 * Builds the administration entries of the application's command set from many injected services.
 * The provider stores its services and creates one relay command that shows the current data's
 * loaded entity type in the model structure tree. On each GetCommands call it checks a security
 * object, then looks up a command description by name, and builds a command only when both
 * succeed. ModelStructureAppCommand opens the model structure control on a single tab, or reuses
 * the tab if it is already shown, and can then search for a type. ShowProfilesEditorAppCommand
 * opens the user profiles editor in a dialog and rechecks authentication and permission in its
 * CanExecute.
 */
using System.Collections.Generic;
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.Converters;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities.UserProfiles;
using Dalritor.Core.DataStruct.StructureProvider;
using Dalritor.Core.DataTree.TreeLoaders;
using Dalritor.Core.Dependency;
using Dalritor.Core.LongOperation;
using Dalritor.Core.ModelServices.Interfaces;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.Security;
using Dalritor.Core.Services;
using Dalritor.Core;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.CommandFactories;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.StatusBar;
using Dalritor.Wpf.Controls.Tree.ProfilesEditor;
using Dalritor.Wpf.Controls.TypeEditors;
using Dalritor.Wpf.Controls.ModelStructure;
using Dalritor.Core.DataStruct.EntityTypeTriggers;
using Dalritor.Wpf.Controls.Expressions;
using System.Windows;
using Dalritor.Wpf.Controls.Tree;
using Dalritor.Wpf.Controls;

namespace Dalritor.Wpf.Controls.AppCommands
{
    /// <summary>
    /// Builds the administration commands. Each command is offered only when the current user holds
    /// Execute on its security object and a command description with the matching name is
    /// configured.
    /// </summary>
    public class AdministrationAppCommandProvider : IAppCommandProvider
    {
        /// <summary>
        /// The provider calls only the security, commands configuration, UI and current data
        /// services itself. Every other field is kept only to be passed to the constructors of the
        /// commands built in GetCommands.
        /// </summary>
        private readonly IUIApplicationService _uiService;
        private readonly ISecurityService _securityService;
        private readonly IDataStructService _dataStructService;
        private readonly IExpressionEditorFactory _expressionEditorFactory;
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly IEntityManager _entityManager;
        private readonly ISqlAdapter _sqlAdapter;
        private readonly IUserProfileManager _userProfileManager;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IEntityCommandFactory _entityCommandFactory;
        private readonly PreviewCatalogTreeLoader _previewCatalogTreeLoader;
        private readonly IConfigurationService _configurationService;
        private readonly IUIEntityManager _uiEntityManager;
        private readonly IAppCommandService _appCommandService;
        private readonly ICommandsConfigurationService _commandsConfigurationService;
        private readonly ILongOperationExecutor _longOperationExecutor;
        private readonly ISearchEntityService _searchEntityService;
        private readonly IWpfContextMenuService _wpfContextMenuService;
        private readonly IDesignerFormService _designerFormService;
        private readonly IListViewSettingsService _listViewSettingsService;
        private readonly ITriggersService _triggersService;
        private readonly IEntityTypeEditorService _entityTypeEditorService;
        private readonly IEntityTypeCommandFactory _entityTypeCommandFactory;
        private readonly ITimerEventService _timerEventService;
        private readonly IStructureProvider _baseStructureProvider;
        private readonly IPropertyHierarchyConverter _propertyHierarchyConverter;
        private readonly IEntityIconTable _entityIconTable;
        private readonly IStatusBarFactory _statusBarFactory;
        private readonly IExpressionConverter _expressionConverter;
        private readonly ICurrentDataService _currentDataService;
        private readonly ILogService _logService;
        private readonly IEntitiesCommandFactory _entitiesCommandFactory;
        private readonly IEntityRepositoryFactory _entityRepositoryFactory;
        private readonly IDalritorDependencyService _dalritorDependencyService;
        private readonly IModelLogService _modelLogService;
        private readonly IDesktopCommandFactory _desktopCommandFactory;
        private readonly IExpressionValidator _expressionValidator;
        private readonly ISystemSettings _systemSettings;

        /// <summary>
        /// All dependencies are stored as given and then handed on to the commands built in
        /// GetCommands.
        /// </summary>
        public AdministrationAppCommandProvider(IUIApplicationService uiService, ISecurityService securityService,
            IDataStructService dataStructService, IExpressionEvaluator expressionEvaluator, IEntityManager entityManager,
            ISqlAdapter sqlAdapter, IUserProfileManager userProfileManager, IExpressionParsing expressionParsing,
            IEntityCommandFactory entityCommandFactory, PreviewCatalogTreeLoader previewCatalogTreeLoader,
            IConfigurationService configurationService, IUIEntityManager uiEntityManager, IAppCommandService appCommandService,
            ICommandsConfigurationService commandsConfigurationService, ILongOperationExecutor longOperationExecutor,
            ISearchEntityService searchEntityService, IWpfContextMenuService wpfContextMenuService, IDesignerFormService designerFormService,
            IListViewSettingsService listViewSettingsService, ITriggersService triggersService, IEntityTypeCommandFactory entityTypeCommandFactory,
            ITimerEventService timerEventService, IStructureProvider baseStructureProvider, IPropertyHierarchyConverter propertyHierarchyConverter,
            IEntityIconTable entityIconTable, IStatusBarFactory statusBarFactory, IExpressionConverter expressionConverter,
            ICurrentDataService currentDataService,
            IEntityTypeEditorService entityTypeEditorService, IExpressionEditorFactory expressionEditorFactory, ILogService logService,
            IEntitiesCommandFactory entitiesCommandFactory, IEntityRepositoryFactory entityRepositoryFactory,
            IDalritorDependencyService dalritorDependencyService, IModelLogService modelLogService, IDesktopCommandFactory desktopCommandFactory, IExpressionValidator expressionValidator, ISystemSettings systemSettings)
        {

            // These are plain assignments with no validation. Nothing is called on a service until
            // the relay command below is built and GetCommands runs.
            _uiService = uiService;
            _securityService = securityService;
            _dataStructService = dataStructService;
            _expressionEvaluator = expressionEvaluator;
            _entityManager = entityManager;
            _sqlAdapter = sqlAdapter;
            _userProfileManager = userProfileManager;
            _expressionParsing = expressionParsing;
            _entityCommandFactory = entityCommandFactory;
            _previewCatalogTreeLoader = previewCatalogTreeLoader;
            _configurationService = configurationService;
            _uiEntityManager = uiEntityManager;
            _appCommandService = appCommandService;
            _commandsConfigurationService = commandsConfigurationService;
            _longOperationExecutor = longOperationExecutor;
            _searchEntityService = searchEntityService;
            _wpfContextMenuService = wpfContextMenuService;
            _designerFormService = designerFormService;
            _listViewSettingsService = listViewSettingsService;
            _triggersService = triggersService;
            _entityTypeCommandFactory = entityTypeCommandFactory;
            _timerEventService = timerEventService;
            _baseStructureProvider = baseStructureProvider;
            _propertyHierarchyConverter = propertyHierarchyConverter;
            _entityIconTable = entityIconTable;
            _statusBarFactory = statusBarFactory;
            _expressionConverter = expressionConverter;
            _currentDataService = currentDataService;
            _entityTypeEditorService = entityTypeEditorService;
            _expressionEditorFactory = expressionEditorFactory;
            _logService = logService;
            _entitiesCommandFactory = entitiesCommandFactory;
            _entityRepositoryFactory = entityRepositoryFactory;
            _dalritorDependencyService = dalritorDependencyService;
            _modelLogService = modelLogService;
            _desktopCommandFactory = desktopCommandFactory;
            _expressionValidator = expressionValidator;
            _systemSettings = systemSettings;

            // One ShowTypeInTreeCommand instance is wrapped by the public relay command, so its
            // CanExecute checks and its Execute act on the same object.
            var showTypeInTreeCommand = new ShowTypeInTreeCommand(_securityService, appCommandService);
            // CanExecute requires a loaded entity in the current data. Execute reads the loaded
            // entity without a null check, so it relies on that CanExecute gate.
            ShowTypeInTreeCommand = new RelayCommand((() =>
            {
                // The entity is read when the command executes, not when the provider is built, so
                // it follows whatever data is current at the moment of the click. It runs only
                // after CanExecute has confirmed that a loaded entity exists.
                showTypeInTreeCommand.Execute(_currentDataService.GetCurrentData().GetLoadedEntity().EntityType);
            }), (() => showTypeInTreeCommand.CanExecute() && _uiService.IsMainFormActive() && _currentDataService.GetCurrentData()?.GetLoadedEntity() != null));
        }

        /// <summary>
        /// This is a public field set once in the constructor. GetCommands wraps this same instance
        /// each time it runs, so every entity-context command built from it shares one CanExecute
        /// and one Execute.
        /// </summary>
        public RelayCommand ShowTypeInTreeCommand;

        /// <summary>
        /// Builds a new list on every call. A command is left out silently when its permission is
        /// denied or when GetCommandDescription returns null, and the result can be empty.
        /// </summary>
        public IEnumerable<IAppCommand> GetCommands()
        {
            // The order of the blocks below is the order of the commands in the returned list, so
            // moving a block changes where its command appears.
            var res = new List<IAppCommand>();

            // Every block follows the same pattern: the permission is checked first, and only then
            // is the description fetched by name. A denied user therefore never triggers the
            // description lookup.
            if (_securityService.IsSecurityAllowed(SecurityObject.FindBrokenEntitiesSO, SecurityRightTypes.Execute, false))
            {
                var descr = _commandsConfigurationService.GetCommandDescription("FindBrokenEntities");
                if (descr != null)
                {
                    // The find command receives the security, data structure, SQL, log, long
                    // operation and UI services along with its description.
                    res.Add(new BrokenEntitiesAppCommand(descr, _securityService, _dataStructService, _sqlAdapter, _logService, _longOperationExecutor, _uiService));
                }
            }
            // Uses the same security object as the find command above, so both commands are shown
            // or hidden together.
            if (_securityService.IsSecurityAllowed(SecurityObject.FindBrokenEntitiesSO, SecurityRightTypes.Execute, false))
            {
                // The delete command for broken entities is built from the same dependencies as
                // the find command above. The two differ only in the description name they look up
                // and the class they create.
                var descr = _commandsConfigurationService.GetCommandDescription("DeleteBrokenEntities");
                if (descr != null)
                {
                    res.Add(new BrokenEntitiesDeleteAppCommand(descr, _securityService, _dataStructService, _sqlAdapter, _logService, _longOperationExecutor, _uiService));
                }
            }
            if (_securityService.IsSecurityAllowed(SecurityObject.FindBrokenEntitiesSO, SecurityRightTypes.Execute, false))
            {
                // Deleting incomplete entities has its own description name, but it still depends
                // on the broken-entities security object. A user who can find broken entities can
                // therefore also get this command if its description is configured.
                var descr = _commandsConfigurationService.GetCommandDescription("DeleteIncompleteEntities");
                if (descr != null)
                {
                    res.Add(new DeleteIncompleteEntitiesAppCommand(descr, _securityService, _dataStructService, _sqlAdapter, _logService, _longOperationExecutor, _uiService));
                }
            }

            // Code generation has a separate security object. It needs only the description and
            // the security, data structure and UI services.
            if (_securityService.IsSecurityAllowed(SecurityObject.GenerateCodeSO, SecurityRightTypes.Execute, false))
            {
                var descr = _commandsConfigurationService.GetCommandDescription("GenerateCode");
                if (descr != null)
                {
                    res.Add(new GenerateCodeAppCommand(descr, _securityService, _dataStructService, _uiService));
                }
            }

            // ShowInstructionSettings
            if (_securityService.IsSecurityAllowed(SecurityObject.AdministrationSO, SecurityRightTypes.Execute, false))
            {
                var descr = _commandsConfigurationService.GetCommandDescription("ShowInstructionSettings");
                if (descr != null)
                {
                    // This constructor takes the description as its last argument, while most
                    // other command constructors here take it first. Keep that in mind when you
                    // change the argument lists.
                    res.Add(new ShowInstructionSettingsAppCommand(_securityService, _dataStructService, _entitiesCommandFactory, _entityRepositoryFactory, descr));
                }
            }

            // ShowProfilesEditor
            if (_securityService.IsSecurityAllowed(SecurityObject.ProfilesEditorSO, SecurityRightTypes.Execute, false))
            {
                var descr = _commandsConfigurationService.GetCommandDescription("ShowProfilesEditor");
                if (descr != null)
                {
                    // Apart from the description, every argument is a stored provider service. The
                    // permission checked here is checked again by the command's own CanExecute.
                    res.Add(new ShowProfilesEditorAppCommand(_uiService, _securityService, _userProfileManager, _dataStructService, _entityManager, _expressionEvaluator, _expressionParsing,
                        _expressionEditorFactory, _entityCommandFactory, _previewCatalogTreeLoader, _configurationService, _uiEntityManager, _appCommandService, descr, _listViewSettingsService,
                        _propertyHierarchyConverter, _entityIconTable, _statusBarFactory, _expressionConverter, _expressionValidator));
                }
            }

            // ModelStructure
            if (_securityService.IsSecurityAllowed(SecurityObject.ModelStructureSO, SecurityRightTypes.Execute, false))
            {
                // The description is looked up by the enum name of CommandName.ShowTypeInTree, not
                // by a string literal.
                var descr = _commandsConfigurationService.GetCommandDescription(CommandName.ShowTypeInTree.ToString());
                if (descr != null)
                {
                    // Wrapped as an entity-context command so that it acts on the current data's
                    // loaded entity.
                    res.Add(GetEntityContextAppCommand(descr, ShowTypeInTreeCommand));
                }
            }
            // The ModelStructureSO permission is checked a second time here. A user who holds it
            // can get both the show-type command and the model structure command, and each of them
            // needs its own description.
            if (_securityService.IsSecurityAllowed(SecurityObject.ModelStructureSO, SecurityRightTypes.Execute, false))
            {
                var descr = _commandsConfigurationService.GetCommandDescription("ModelStructure");
                if (descr != null)
                {
                    // The returned description object is changed in place before the command is
                    // built, so the command uses the small-with-text button and the name with the
                    // "_New" suffix.
                    descr.ButtonType = (short)CommandButtonType.SmallWithText;
                    descr.Name = descr.Name + "_New";
                    // A new ModelStructureAppCommand is built on every call. Its tab is keyed by a
                    // constant id, though, so commands from different calls still share one open
                    // tab.
                    res.Add(new ModelStructureAppCommand(descr, _uiService, _dataStructService, _securityService, _wpfContextMenuService, _designerFormService, _listViewSettingsService, _triggersService, _entityTypeEditorService, _entityManager, _commandsConfigurationService, _searchEntityService, _longOperationExecutor, _entityTypeCommandFactory, _timerEventService, _sqlAdapter, _baseStructureProvider, _statusBarFactory, _entityIconTable, _dalritorDependencyService, _modelLogService, _configurationService, _systemSettings));
                }
            }

            // Adding a desktop is gated by the homepages editor permission. It needs only the
            // description and the desktop command factory.
            if (_securityService.IsSecurityAllowed(SecurityObject.HomepagesEditorSO, SecurityRightTypes.Execute, false))
            {
                var descr = _commandsConfigurationService.GetCommandDescription("AddDesktop");
                if (descr != null)
                {
                    res.Add(new AddDesktopAppCommand(descr, _desktopCommandFactory));
                }
            }

            return res;
        }
        /// <summary>
        /// Creates an entity-context wrapper owned by this provider's module and copies the label
        /// and icon-size flags from the description.
        /// </summary>
        private EntityContextAppCommand GetEntityContextAppCommand(CommandDescription commandDescription, RelayCommand command)
        {
            // Owner is read through the property below, so the wrapper reports the same module as
            // the provider. ShowLabel maps to ShowText, so a description with ShowLabel false
            // gives an icon-only entry.
            var res = new EntityContextAppCommand(Owner, commandDescription, _currentDataService, command)
            {
                ShowText = commandDescription.ShowLabel,
                UseLargeIcon = commandDescription.UseLargeIcon
            };

            return res;
        }

        /// <summary>
        /// Every command from this provider reports the system module name as its owner.
        /// </summary>
        public string Owner
        {
            get { return WpfControlsModuleInfo.Name; }
        }
    }

    /// <summary>
    /// Opens the model structure view on a tab, or reuses the open one, and can then select a type
    /// in it.
    /// </summary>
    internal class ModelStructureAppCommand : AppCommandBase
    {
        /// <summary>
        /// There is one field for each constructor service. All of them are forwarded unchanged to
        /// ModelStructureControlViewModel whenever a new tab is opened, and _uiService is also used
        /// to find, activate and show that tab.
        /// </summary>
        private readonly IUIApplicationService _uiService;
        private readonly IDataStructService _dataStructService;
        private readonly ISecurityService _securityService;
        private readonly IWpfContextMenuService _wpfContextMenuService;
        private readonly IDesignerFormService _designerFormService;
        private readonly IListViewSettingsService _listViewSettingsService;
        private readonly ITriggersService _triggersService;
        private readonly IEntityTypeEditorService _entityTypeEditorService;
        private readonly IEntityManager _entityManager;
        private readonly ICommandsConfigurationService _commandsConfigurationService;
        private readonly ISearchEntityService _searchEntityService;
        private readonly ILongOperationExecutor _longOperationExecutor;
        private readonly IEntityTypeCommandFactory _entityTypeCommandFactory;
        private readonly ITimerEventService _timerEventService;
        private readonly ISqlAdapter _sqlAdapter;
        private readonly IStructureProvider _baseStructureProvider;
        private readonly IStatusBarFactory _statusBarFactory;
        private readonly IEntityIconTable _entityIconTable;
        private readonly IDalritorDependencyService _dalritorDependencyService;
        private readonly IModelLogService _modelLogServive;
        private readonly IConfigurationService _configurationService;
        private readonly ISystemSettings _systemSettings;

        /// <summary>
        /// The base module name is passed as a literal here rather than read from the provider's
        /// Owner property.
        /// </summary>
        public ModelStructureAppCommand(CommandDescription commandDescription, IUIApplicationService uiService,
            IDataStructService dataStructService, ISecurityService securityService, IWpfContextMenuService wpfContextMenuService, IDesignerFormService designerFormService,
            IListViewSettingsService listViewSettingsService, ITriggersService triggersService, IEntityTypeEditorService entityTypeEditorService, IEntityManager entityManager,
            ICommandsConfigurationService commandsConfigurationService, ISearchEntityService searchEntityService, ILongOperationExecutor longOperationExecutor,
            IEntityTypeCommandFactory entityTypeCommandFactory, ITimerEventService timerEventService, ISqlAdapter sqlAdapter, IStructureProvider baseStructureProvider,
            IStatusBarFactory statusBarFactory, IEntityIconTable entityIconTable, IDalritorDependencyService dalritorDependencyService, IModelLogService modelLogServive, IConfigurationService configurationService, ISystemSettings systemSettings)
            : base("WpfControlsModule", commandDescription)
        {
            _uiService = uiService;
            _dataStructService = dataStructService;
            _securityService = securityService;
            _wpfContextMenuService = wpfContextMenuService;
            _designerFormService = designerFormService;
            _listViewSettingsService = listViewSettingsService;
            _triggersService = triggersService;
            _entityTypeEditorService = entityTypeEditorService;
            _entityManager = entityManager;
            _commandsConfigurationService = commandsConfigurationService;
            _searchEntityService = searchEntityService;
            _longOperationExecutor = longOperationExecutor;
            _entityTypeCommandFactory = entityTypeCommandFactory;
            _timerEventService = timerEventService;
            _sqlAdapter = sqlAdapter;
            _baseStructureProvider = baseStructureProvider;
            _statusBarFactory = statusBarFactory;
            _entityIconTable = entityIconTable;
            _dalritorDependencyService = dalritorDependencyService;
            _modelLogServive = modelLogServive;
            _configurationService = configurationService;
            _systemSettings = systemSettings;

            // Always executable. Access is controlled only by the permission check in the provider
            // that creates this command.
            Command = new RelayCommand((ShowModelStructure), (() => true));
        }

        /// <summary>
        /// The same id is used to detect, activate and show the tab, which keeps at most one model
        /// structure tab open.
        /// </summary>
        private const string CONTROL_ID = "ModelStructure";

        /// <summary>
        /// This is get-only and is assigned once, in the constructor.
        /// </summary>
        public override RelayCommand Command { get; }

        /// <summary>
        /// It can be set after construction. If it is non-null when the command executes, the view
        /// model is asked to find that type in the model structure.
        /// </summary>
        public EntityType SearchedType { get; set; }

        private void ShowModelStructure()
        {
            // Both branches below assign this variable, so the search at the end works whether the
            // tab was just created or reused.
            ModelStructureControlViewModel viewModel;

            //if control is showed - activate and take it
            if (_uiService.IsControlShowed(CONTROL_ID))
            {
                // The existing control's view model is reused, so its loaded state and selection
                // are kept.
                _uiService.ActivateControl(CONTROL_ID);
                // The cast to ModelStructureControl matches the type created in the else branch.
                // In this command, that is the only control shown under CONTROL_ID.
                viewModel = _uiService.GetControlByName<ModelStructureControl>(CONTROL_ID).ViewModel;
            }
            else
            {
                // A fresh view model receives every stored service. Nothing is carried over from a
                // model structure tab that was closed earlier.
                viewModel = new ModelStructureControlViewModel(_dataStructService, _securityService, _wpfContextMenuService, _designerFormService,
                    _listViewSettingsService, _uiService, _triggersService, _entityTypeEditorService, _entityManager, _commandsConfigurationService, _searchEntityService,
                    _longOperationExecutor, _entityTypeCommandFactory, _timerEventService, _sqlAdapter, _baseStructureProvider, _statusBarFactory, _entityIconTable, _dalritorDependencyService, _modelLogServive, _configurationService, _systemSettings);

                // The view model is loaded before it becomes the DataContext, so the control binds
                // to data that is already populated.
                if (!viewModel.Loaded)
                {
                    viewModel.Load();
                }

                var control = new ModelStructureControl { DataContext = viewModel };
                // Caption and Icon come from AppCommandBase, which is built with the command
                // description. The same CONTROL_ID is passed here so that later runs find this tab
                // through IsControlShowed.
                _uiService.ShowControlOnTab(CONTROL_ID, control, Caption, true, Icon, true);
            }

            // The search runs on both paths, for a newly opened tab and for a reused one. It is
            // skipped when SearchedType is null.
            if (SearchedType != null)
                viewModel.Find(SearchedType);
        }
    }

    /// <summary>
    /// Opens the user profiles editor as a dialog with a new view model each time the command runs.
    /// </summary>
    public class ShowProfilesEditorAppCommand : AppCommandBase
    {
        /// <summary>
        /// No fields are stored. The lambdas capture the constructor arguments directly, so every
        /// dialog opened by this command uses the instances passed here.
        /// </summary>
        public ShowProfilesEditorAppCommand(IUIApplicationService uiApplicationService, ISecurityService securityService, IUserProfileManager userProfileManager,
            IDataStructService dataStructService, IEntityManager entityManager, IExpressionEvaluator expressionEvaluator, IExpressionParsing expressionParsing,
            IExpressionEditorFactory expressionEditorFactory, IEntityCommandFactory entityCommandFactory, PreviewCatalogTreeLoader previewCatalogTreeLoader,
            IConfigurationService configurationService, IUIEntityManager uiEntityManager, IAppCommandProvider appCommandProvider, CommandDescription commandDescription,
            IListViewSettingsService listViewSettingsService, IPropertyHierarchyConverter propertyHierarchyConverter, IEntityIconTable entityIconTable,
            IStatusBarFactory statusBarFactory, IExpressionConverter expressionConverter, IExpressionValidator expressionValidator)
            : base("WpfControlsModule", commandDescription)
        {
            Command = new RelayCommand(() =>
            {
                var window = new UserProfilesEditorWindow
                {
                    DataContext = new UserProfilesEditorViewModel(userProfileManager, dataStructService,
                        expressionEditorFactory, entityManager, expressionParsing, expressionEvaluator, uiApplicationService, securityService, entityCommandFactory,
                        previewCatalogTreeLoader, configurationService, uiEntityManager, appCommandProvider, listViewSettingsService, propertyHierarchyConverter,
                        entityIconTable, statusBarFactory, expressionConverter, expressionValidator)
                };
                // The CanExecute passed just below rechecks authentication and the
                // ProfilesEditorSO permission each time it is evaluated. The command can therefore
                // become disabled after GetCommands has already included it, for example when the
                // user is no longer authenticated.
                uiApplicationService.ShowWpfDialog(window);
            }, () => securityService.IsAuthenticated() && securityService.IsSecurityAllowed(SecurityObject.ProfilesEditorSO, SecurityRightTypes.Execute, false));
        }

        /// <summary>
        /// This is get-only and is set once, in the constructor, to the relay command built above.
        /// </summary>
        public override RelayCommand Command { get; }
    }
}
