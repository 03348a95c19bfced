/*
 * Boots the WPF application by building a StructureMap root container from RootRegistry,
 * configuring NLog and the UI culture, running a login dialog loop, then registering modules,
 * commands, designer items, editors and viewers before showing the main window. LoginAndRun builds
 * the container and then calls Run, whose OnStartup enters LoginAndMainLoop; that method reads
 * _rootContainer at once, so the container must exist before Run. When the main window closes
 * after a user disconnect, Restart builds a fresh container and repeats login and startup in the
 * same process; any other close disposes the container and shuts the application down. Unhandled
 * dispatcher exceptions are reported through IUIApplicationService once the container can supply
 * it.
 */
using DevExpress.Xpf.Core;
using NLog;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Common.Reflection;
using Dalritor.Core.Common.UI;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Editors;
using Dalritor.Core.DataStruct.Exceptions;
using Dalritor.Core.DataStruct.Modules;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StructureProvider;
using Dalritor.Core.DataStruct.Viewers;
using Dalritor.Core.Dependency;
using Dalritor.Core.LongOperation;
using Dalritor.Core.Logging;
using Dalritor.Core.Module;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.Restriction;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Configuration;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Dialogs.Login;
using Dalritor.Wpf.Controls.DXSplashScreen;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.Helpers;
using Dalritor.Wpf.Controls.Module;
using Dalritor.Wpf.Controls.ReleaseNotes;
using StructureMap;
using StructureMap.Pipeline;
using System;
using System.Data.SqlClient;
using System.Deployment.Application;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Authentication;
using System.Threading;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;
using Container = StructureMap.Container;

namespace Dalritor.Wpf.Controls
{
    /// <summary>
    /// Класс настройки и запуска приложения
    /// </summary>
    public class App : Application
    {
        /// <summary>
        /// COM error code compared with COMException.ErrorCode in OnDispatcherUnhandledException; a
        /// matching exception is marked handled with no message at all.
        /// </summary>
        private const int CannotOpenClipboardErrorCode = -2147221040;

        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Static so the NLog custom components are registered once per process, however many times
        /// the container is rebuilt.
        /// </summary>
        private static bool _nlogCustomComponentsRegistered;
        /// <summary>
        /// Static because WPF lets FrameworkElement.LanguageProperty metadata be overridden only
        /// once per type in a process; a second OverrideMetadata call for the same type throws.
        /// </summary>
        private static bool _languageMetadataOverridden;
        /// <summary>
        /// Null until the first SetupContainerAndCulture and again after the final close disposes
        /// it; replaced on every start and restart.
        /// </summary>
        private IContainer _rootContainer;
        
        /// <summary>
        /// Блокировка доступа к _rootContainer
        /// </summary>
        private readonly object _rootContainerLock = new object();

        /// <summary>
        /// Реестр с настройками контейнеров
        /// </summary>
        public Registry RootRegistry { get; set; }


        /// <summary>
        /// Stops release notes from opening a second time when Restart reruns the startup sequence,
        /// because the deployment's IsFirstRun flag is checked again on every pass.
        /// </summary>
        private bool _releaseNotesAlreadySeen;
        
        /// <summary>
        /// Stays true until the first pass through LoginAndMainLoop reaches its end; it gates the
        /// one-time NLog registration and the language metadata override.
        /// </summary>
        private bool _firstRun;

        /// <summary>
        /// Конструктор
        /// </summary>
        public App()
        {
            _firstRun = true;
            // Subscribed in the constructor so exceptions raised during startup, before any main
            // window exists, also reach the handler.
            DispatcherUnhandledException += OnDispatcherUnhandledException;
        }

        /// <summary>
        /// Обработка события запуска приложения
        /// </summary>
        /// <param name="e">Аргументы события</param>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // Relies on _rootContainer already being built, which LoginAndRun does before Run. The
            // method's only await is in the ProvideStructure branch, so it usually finishes before
            // the next line, but on that branch OnStartup returns while startup is still in
            // progress.
            LoginAndMainLoop();
            // Applies the culture again after login, since the settings dialog in Authenticate and
            // config.Reload in Connect can change it.
            SetupCulture();
        }
        
        /// <summary>
        /// Обработка исключения пользовательского интерфейса
        /// </summary>
        /// <param name="sender">Отправитель сообщения</param>
        /// <param name="eventArgs">Аргументы события</param>
        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs eventArgs)
        {
            // Before the container exists, or when it cannot supply the UI service, the exception
            // is left unhandled and WPF's default handling applies.
            if (_rootContainer?.TryGetInstance<IUIApplicationService>() == null)
            {
                return;
            }

            var comException = eventArgs.Exception as COMException;
            if (comException != null)
                if (comException.ErrorCode == CannotOpenClipboardErrorCode)
                {
                    eventArgs.Handled = true;

                    return;
                }


            // A deletion blocked by a restricting reference is reported with a fixed text plus the
            // exception details and marked handled, so the application keeps running.
            if (eventArgs.Exception is RestrictionDeletePolicyViolation)
            {
                _rootContainer.GetInstance<IUIApplicationService>().ShowMessage(
                    "Невозможно удалить энтити, так как на неё имеется ссылка с запретом удаления",
                    "Ошибка",
                    ButtonsType.OK,
                    IconType.Error,
                    eventArgs.Exception.ToString());

                eventArgs.Handled = true;

                return;
            }

            // Here Handled stays false and the plain WPF MessageBox is used instead of the UI
            // service.
            var invalidStorageVersionException = eventArgs.Exception as InvalidStorageVersionException;
            if (invalidStorageVersionException != null)
            {
                MessageBox.Show(invalidStorageVersionException.Message, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);

                // Приложение выключится после закрытия Messagebox
                return;
            }

            // Every other exception is shown in full, but Handled is left false here as well.
            _rootContainer.GetInstance<IUIApplicationService>().ShowMessage(
                eventArgs.Exception.ToString(),
                "Ошибка",
                ButtonsType.OK,
                IconType.Error);
        }

        /// <summary>
        /// Произвести вход в СТАР и запустить приложение
        /// </summary>
        public void LoginAndRun()
        {
            // Order matters: Run raises OnStartup, which immediately reads _rootContainer.
            SetupContainerAndCulture();
            Run();
        }

        /// <summary>
        /// Выполнить дополнительные действия по инициализации приложения
        /// </summary>
        /// <param name="container">Контейнер с зарегистрированными компонентами</param>
        protected virtual void DoAdditionalWork(IContainer container)
        {
        }
        
        /// <summary>
        /// Перезапустить приложение со входом и без перезапуска процесса
        /// </summary>
        private void Restart()
        {
            // Reached from the main window's Closed handler. Run is not called again because the
            // dispatcher loop is still running, and the new container means services from the
            // previous session are not reused.
            SetupContainerAndCulture();
            LoginAndMainLoop();
            SetupCulture();
        }

        /// <summary>
        /// Настройка контейнера и языка приложения
        /// </summary>
        private void SetupContainerAndCulture()
        {
            IContainer rootContainer;
            // The dispose-and-swap happens under _rootContainerLock, the same lock taken by the
            // debug configuration check and the final close handler.
            lock (_rootContainerLock)
            {
                if (_rootContainer != null)
                {
                    _rootContainer.Dispose();
                    _rootContainer = null;
                }

                rootContainer = new Container(RootRegistry);
                _rootContainer = rootContainer;
            }

            // Registration is skipped after the first run, and RegisterNLogCustomComponents also
            // guards itself with its own static flag.
            if (_firstRun)
            {
                RegisterNLogCustomComponents();
            }
            
            // Done on every setup because each start or restart creates a new container; NLog then
            // reloads its configuration against it.
            rootContainer.ConfigDIForNLog();
            NLogHelper.ReloadNLog();
            SetupCulture();
        }

        private void SetupCulture()
        {
            IContainer rootContainer;
            lock (_rootContainer)
            {
                rootContainer = _rootContainer;
            }

            // A null UICulture leaves the thread cultures, the language metadata and the styles
            // untouched.
            CultureInfo culture = rootContainer.GetInstance<IConfigurationService>().UICulture;

            if (culture == null)
            {
                return;
            }

            // DefaultThreadCurrentUICulture covers threads created later, while the current UI
            // thread already exists and is set directly.
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;

            // The override sets the default Language of all FrameworkElements, which WPF uses for
            // formatting in bindings. It can run only once per process, so a culture changed on a
            // restart updates the thread cultures and styles but not this default.
            if (_firstRun && !_languageMetadataOverridden)
            {
                FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement),
                    new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(culture.Name)));
                _languageMetadataOverridden = true;
            }
            
            // Hook for derived classes, called with the culture that was just applied.
            LoadStyles(culture);

        } 
        
        /// <summary>
        /// Процедура вход в приложение и запуска главного цикла приложения
        /// </summary>
        private async void LoginAndMainLoop()
        {
            IContainer rootContainer;
            lock (_rootContainer)
            {
                rootContainer = _rootContainer;
            }

            try
            {
                // CurrentDeployment throws InvalidDeploymentException when the application is not
                // running as a ClickOnce deployment; the version is then left unset and the error
                // only logged.
                var releaseVersion = ApplicationDeployment.CurrentDeployment.CurrentVersion;
                rootContainer.GetInstance<IDalritorVersionService>().ClickOnceVersion = releaseVersion;
            }
            catch (InvalidDeploymentException ex)
            {
                _logger.Error(ex);
            }

            // The style property is registered before DevexpressControlsStyle is read, and the
            // theme is applied before the login form or any other window is shown.
            rootContainer.GetInstance<IConfigurationService>().RegisterProperty("DevexpressControlsStyle",
                 new PropertyData(false, false, "DevexpressControlsStyleName", "DevexpressControlsStyleName", "SettingAppearance", null, new System.ComponentModel.TypeConverterAttribute(typeof(CustomDevexpressControlsStyleTypeConverter)), false));

            DevExpressThemeHelper.SetTheme(rootContainer.GetInstance<IConfigurationService>().DevexpressControlsStyle);


            try
            {
                // Release notes appear only on the first run after a ClickOnce install or update,
                // and no more than once per process.
                if (ApplicationDeployment.CurrentDeployment.IsFirstRun)
                {
                    if (!_releaseNotesAlreadySeen)
                    {
                        _releaseNotesAlreadySeen = true;
                        rootContainer.GetInstance<IReleaseNotesService>().ShowReleaseNotes();
                    }
                }
            }
            catch (InvalidDeploymentException ex)
            {
                _logger.Error(ex);
            }

            // The login and configuration view models are registered only in this nested
            // container, which is disposed right after connecting, so those forms exist only for
            // the login step.
            using (IContainer childContainer = rootContainer.GetNestedContainer())
            {
                childContainer.Configure(e =>
                {
                    e.For<IAuthenticationForm>(null).Use<LoginFormViewModel>();
                    e.For<IConfigurationForm>(null).Use<Configuration.ConfigurationViewModel>();
                });

                // A cancelled or failed login ends the application here; nothing else is shown.
                bool isConnected = Connect(childContainer);
                if (!isConnected)
                {
                    Shutdown();
                    return;
                }
            }

            try
            {
                // A RestrictionsException stops startup after login with its message; any other
                // exception type propagates out of the method.
                rootContainer.GetInstance<ICheckRestrictionsService>().CheckRestrictions();
            }
            catch (RestrictionsException ex)
            {
                MessageBox.Show(ex.Message, "Ошибка проверки ограничений работы", MessageBoxButton.OK, MessageBoxImage.Error);
                Shutdown();
                return;
            }

            var dalritorVersionService = rootContainer.GetInstance<IDalritorVersionService>();
            // The splash screen covers the slow steps that follow, from starting the data
            // structure service to the module and UI registrations.
            ShowInitialSplashWindow(rootContainer, dalritorVersionService);


            var dataStructService = rootContainer.GetInstance<IDataStructService>();
          
            var storage = rootContainer.GetInstance<IModelStorage>();
            var security = rootContainer.GetInstance<ISecurityService>();
            // Start runs before modules register entity creators and list views, and before the
            // model is queried for NeedPS below.
            dataStructService.Start();

            GC.Collect();
            var entityCreatorCollection = rootContainer.GetInstance<IModelEntityFactory>();
            var viewerCollection = rootContainer.GetInstance<ICustomListViewsProvider>();


            // Only modules that implement ICoreModule take part here, each registering entity
            // creators and list views before its own Initialize; modules implementing IUiModule
            // are handled later, after editors and viewers are registered.
            foreach (ICoreModule currentModule in rootContainer.GetAllInstances<IModule>().OfType<ICoreModule>())
            {
                currentModule.RegisterEntityCreators(entityCreatorCollection);
                currentModule.RegisterCustomListViews(viewerCollection);
                currentModule.Initialize();
            }

            var dependencyService = rootContainer.GetInstance<IDalritorDependencyService>();
            foreach (var provider in rootContainer.GetAllInstances<IDalritorDependencyProvider>())
            {
                dependencyService.RegisterDependencyProvider(provider);
            }
            

            // The prompt appears only when the model reports that ProvideStructure is pending and
            // the user has Execute rights on the model structure. Yes runs it and continues, No
            // continues without it, Cancel shuts the application down.
            if (dataStructService.GetModel().NeedPS && security.IsSecurityAllowed(SecurityObject.ModelStructureSO, SecurityRightTypes.Execute))
            {
                var dbName = storage.GetDbName();
                var serverAddress = storage.GetServerAddress();
                var result = MessageBox.Show(
                    $"СТАР обнаружил, что после последнего изменения модели не была выполнена процедура ProvideStructure на базе {dbName} сервера {serverAddress}. Выполнить её?",
                    "Предупреждение",
                    MessageBoxButton.YesNoCancel,
                    MessageBoxImage.Warning);

                if (result == MessageBoxResult.Yes)
                {
                    // The splash is closed so the long-operation window is visible, and
                    // ShowInitialSplashWindow reopens it once ProvideModel has finished.
                    DevExpress.Xpf.Core.DXSplashScreen.Close();
                    // Startup resumes after this task completes, while OnStartup or Restart has
                    // already returned to its caller.
                    await rootContainer.GetInstance<ILongOperationExecutor>().ExecuteTaskAsync(status =>
                    {
                        status.Title = $"Восстановление структуры ({serverAddress}\\{dbName}";
                        rootContainer.GetInstance<IStructureProvider>().ProvideModel(dataStructService.GetModel(), status,
                            true, true);
                        return true;
                    });

                    ShowInitialSplashWindow(rootContainer, dalritorVersionService);
                }
                else if (result == MessageBoxResult.Cancel)
                {
                    DevExpress.Xpf.Core.DXSplashScreen.Close();
                    Shutdown();
                    return;
                }
            }

            UIObjectInfo.Initialize(rootContainer.GetAllInstances<UIObjectInfoProvider>());

            var cfg = rootContainer.GetInstance<IConfigurationService>();
            ReloadStyles(cfg);

            var manager = rootContainer.GetInstance<IAppCommandService>();
            // The command service is itself resolved as a provider, so it is filtered out and
            // never added to itself.
            foreach (IAppCommandProvider provider in
                rootContainer.GetAllInstances<IAppCommandProvider>().Where(it => !(it is IAppCommandService)))
            {
                manager.AddProvider(provider);
            }

            var designerFormService = rootContainer.GetInstance<IDesignerFormService>();
            foreach (EditorFormItemCreator itemCreator in rootContainer.GetAllInstances<EditorFormItemCreator>())
            {
                designerFormService.RegisterItem(itemCreator);
            }

            foreach (EditorFormControlCreator controlCreator in
                rootContainer.GetAllInstances<EditorFormControlCreator>())
            {
                designerFormService.RegisterCreator(controlCreator);
            }

            // Overrides see the container after core modules, commands and designer items are in
            // place.
            DoAdditionalWork(rootContainer);

            var editorRepository = rootContainer.GetInstance<IEditorsRepository>();
            foreach (IRuntimeEditor editor in rootContainer.GetAllInstances<IRuntimeEditor>())
                editorRepository.RegisterEditor(editor);

            var viewersRepository = rootContainer.GetInstance<IViewersRepository>();
            foreach (IRuntimeViewer viewer in rootContainer.GetAllInstances<IRuntimeViewer>())
            {
                viewersRepository.RegisterViewer(viewer);
            }

            var scriptActionRepository = rootContainer.GetInstance<IScriptActionRepository>();
            // Each UI module is initialised before it registers script actions.
            foreach (IUiModule uiModule in rootContainer.GetAllInstances<IModule>().OfType<IUiModule>())
            {
                uiModule.Initialize();
                uiModule.RegisterScriptActions(scriptActionRepository);
            }

            // Debug builds validate the whole container configuration; a failure is logged, shown,
            // and ends the application.
            if (CompilationMode.IsDebug)
            {
                try
                {
                    lock (_rootContainerLock)
                    {
                        _rootContainer.AssertConfigurationIsValid();
                    }
                }
                catch (Exception ex)
                {
                    _logger.Error(ex);
                    DevExpress.Xpf.Core.DXSplashScreen.Close();
                    MessageBox.Show(ex.ToString());
                    Shutdown();
                    return;
                }
            }

            

            try
            {
                var mainWindow = rootContainer.GetInstance<MainWindow>();
                Current.MainWindow = mainWindow;
                var viewModel = rootContainer.GetInstance<MainWindowViewModel>();
                // Presenters are created from every ISingletonViewCreator the container model can
                // build.
                viewModel.InitPresenters(rootContainer.Model.GetAllPossible<ISingletonViewCreator<ISingletonView>>());
                mainWindow.DataContext = viewModel;
                // The splash closes just before the main window appears.
                DevExpress.Xpf.Core.DXSplashScreen.Close();
                mainWindow.Show();
                mainWindow.ViewModel.Connect();

                // Closing the main window ends the session: recent actions are saved first, then a
                // user-initiated disconnect restarts login in the same process, while any other
                // close disposes the root container and shuts down.
                mainWindow.Closed += (ev, obj) =>
                {
                    var restart = viewModel.IsUserClickDisconnect;
                    rootContainer.GetInstance<IRecentActionsService>().SaveActions();

                    if (restart)
                        Restart();
                    else
                    {
                        lock (_rootContainerLock)
                        {
                            if (_rootContainer != null)
                            {
                                _rootContainer.Dispose();
                                _rootContainer = null;
                            }
                        }

                        Shutdown();
                    }
                };
            }
            catch (Exception e)
            {
                // Debug builds rethrow, so the failure reaches the debugger and the dispatcher
                // handler.
                if (CompilationMode.IsDebug)
                {
                    throw;
                }
                _logger.Error(e);
                // The application shuts down only explicitly, so without a main window it is ended
                // here, as on the other failed starts.
                if (DevExpress.Xpf.Core.DXSplashScreen.IsActive)
                    DevExpress.Xpf.Core.DXSplashScreen.Close();
                MessageBox.Show(e.ToString());
                Shutdown();
            }

            // Reached only when the method runs to its end; the early returns after Shutdown leave
            // the flag set.
            if (_firstRun)
            {
                _firstRun = false;
            }
        }

        /// <summary>
        /// Hook for derived classes, called after the configuration is loaded during startup and
        /// each time settings are applied from the login dialog; empty by default.
        /// </summary>
        protected virtual void ReloadStyles(IConfigurationService configService)
        {
        }

        /// <summary>
        /// Hook for derived classes, called from SetupCulture only when the configured culture is
        /// not null; empty by default.
        /// </summary>
        protected virtual void LoadStyles(CultureInfo currentCulture)
        {
        }

        /// <summary>
        /// Public and static so it can be called before any App exists; after the first call, later
        /// calls return at once.
        /// </summary>
        public static void RegisterNLogCustomComponents()
        {
            if (_nlogCustomComponentsRegistered)
            {
                return;
            }

            NLogHelper.RegisterNLogCustomComponents();
            _nlogCustomComponentsRegistered = true;
        }




        private void ShowInitialSplashWindow(IContainer rootContainer, IDalritorVersionService dalritorVersionService)
        {
            // Called once at startup and again after ProvideStructure has run. Culture and data
            // context are set before the version, through separate calls into the splash window;
            // ToString(4) shows all four parts of the version, for example 1.2.3.4.
            DevExpress.Xpf.Core.DXSplashScreen.Show<MainSplashScreenWindow>();
            DevExpress.Xpf.Core.DXSplashScreen.CallSplashScreenMethod<MainSplashScreenWindow>(sp =>
            {
                sp.SetUICulture(rootContainer.GetInstance<IConfigurationService>().UICulture);
                sp.SetDataContext(new MainSplashScreenWindowViewModel(rootContainer.GetInstance<IProductInfoService>()));                
            });
            DevExpress.Xpf.Core.DXSplashScreen.CallSplashScreenMethod<MainSplashScreenWindow>(sp =>
            {
                sp.SetVersion(dalritorVersionService.ApplicationVersion.ToString(4));
            });

        }

        /// <summary>
        /// Receives the nested container from LoginAndMainLoop, which alone holds the login and
        /// configuration form registrations. Returns true only when the authentication service
        /// reports an authenticated user; any exception is shown and yields false.
        /// </summary>
        private bool Connect(IContainer rootContainer)
        {
            bool isConnected;
            IDbConnectionManager connectionManager;
            try
            {
                var config = rootContainer.GetInstance<IConfigurationService>();
                connectionManager = rootContainer.GetInstance<IDbConnectionManager>();
                // The stored connection string goes through the connection manager's builder and
                // is set back before the login form opens.
                var connectionStringBuilder = connectionManager.GetConnectionStringBuilder(config.ConnectionString);
                connectionManager.SetConnectionString(connectionStringBuilder.ConnectionString);

                var loginForm = rootContainer.GetInstance<IAuthenticationForm>();
                // Cleared on every connect, so a Restart after disconnect never shows the previous
                // password.
                loginForm.Password = string.Empty;
                var configForm = rootContainer.GetInstance<IConfigurationForm>();

                try
                {
                    Authenticate(
                        loginForm,
                        configForm,
                        rootContainer.GetInstance<ISecurityService>().AuthenticationService,
                        config);
                }
                catch (SecurityCannotConnectToStorageException ex)
                {
                    // After the message the configuration editor opens, and the result still comes
                    // from IsAuthenticated below.
                    MessageBox.Show(ex.Message, Dalritor.Common.Resource.Properties.Resources.Messages_ErrorCaption, MessageBoxButton.OK,
                        MessageBoxImage.Error);
                    ConfigurationEditor.EditConfiguration(
                        rootContainer.GetInstance<IConfigurationService>(),
                        rootContainer.GetInstance<ISecurityService>(), rootContainer.GetInstance<IDbConnectionManager>());
                }

                isConnected = rootContainer.GetInstance<ISecurityService>().AuthenticationService.IsAuthenticated;
                if (isConnected)
                {
                    // Connection and configuration are reloaded only after a successful login.
                    config.ReloadConnection();
                    config.Reload();
                }
            }
            catch (InvalidStorageVersionException ex)
            {
                // The caller shuts down when this returns false, so a storage version mismatch
                // ends startup.
                MessageBox.Show(ex.Message, Dalritor.Common.Resource.Properties.Resources.Messages_ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                isConnected = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), Dalritor.Common.Resource.Properties.Resources.Messages_ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                _logger.Error(ex);
                
                isConnected = false;
            }

            return isConnected;
        }

        /// <summary>
        /// Пройти авторизацию и запустить приложение
        /// </summary>
        /// <param name="authForm">Форма входа</param>
        /// <param name="configForm">Форма конфигурации</param>
        /// <param name="authenticationService">Сервис аутентификации</param>
        /// <param name="configurationService">Сервис конфигурирования</param>
        private void Authenticate(IAuthenticationForm authForm, IConfigurationForm configForm,
            IAuthenticationService authenticationService, IConfigurationService configurationService)
        {
            // The dialog repeats until the user cancels, authentication succeeds, or the storage
            // cannot be reached, which is rethrown to Connect. Wrong credentials clear the
            // password and show the dialog again.
            while (true)
            {
                DalritorDialogResult result = authForm.ShowDialog();
                if (result == DalritorDialogResult.Cancel)
                {
                    break;
                }

                if (result == DalritorDialogResult.Settings)
                {
                    // A settings dialog dismissed without applying anything just reopens the login
                    // dialog; otherwise the culture, styles and the server and database shown on
                    // the login form are refreshed from the new configuration.
                    if (!configForm.ShowDialog())
                    {
                        if (!configForm.HasApplied)
                        {
                            continue;
                        }
                    }
                    
                    Thread.CurrentThread.CurrentUICulture = configurationService.UICulture;
                    ReloadStyles(configurationService);
                    // DataSource and InitialCatalog supply the server and database names shown on
                    // the login form.
                    var connectionStringBuilder = new SqlConnectionStringBuilder(configurationService.ConnectionString);
                    authForm.Init(connectionStringBuilder.DataSource, connectionStringBuilder.InitialCatalog);
                    continue;
                }

                try
                {
                    string userName = authForm.UserName;
                    string password = authForm.Password;

                    authenticationService.Authenticate(userName, password);

                    // The user name is stored only after Authenticate has returned without
                    // throwing.
                    configurationService.LastUserName = userName;
                    configurationService.Save(false);
                }
                catch (SecurityCannotConnectToStorageException ex)
                {
                    MessageBox.Show(ex.Message, Dalritor.Common.Resource.Properties.Resources.SecurityClient_AuthErrorCaption, MessageBoxButton.OK,
                        MessageBoxImage.Warning);
                    // Rethrown so Connect shows its own message and opens the configuration
                    // editor.
                    throw;
                }
                catch (AuthenticationException ex)
                {
                    MessageBox.Show(ex.Message, Dalritor.Common.Resource.Properties.Resources.SecurityClient_AuthErrorCaption, MessageBoxButton.OK,
                        MessageBoxImage.Warning);
                    authForm.Password = string.Empty;
                    continue;
                }
                catch (SecurityException ex)
                {
                    MessageBox.Show(ex.Message, Dalritor.Common.Resource.Properties.Resources.SecurityClient_AuthErrorCaption, MessageBoxButton.OK,
                        MessageBoxImage.Warning);
                    authForm.Password = string.Empty;
                    continue;
                }

                // Successful authentication is the only path that reaches this break other than
                // Cancel.
                break;
            }
        }
        
    }
}
