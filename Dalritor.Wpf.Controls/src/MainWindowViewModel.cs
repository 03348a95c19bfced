/*
 * Backs the main application window: it keeps the list of docked and tabbed panels, builds the
 * ribbon from module presenters and registered application commands, runs the connect and
 * disconnect flows against the security service, and shows every modal message and dialog. The
 * constructor stores the services, creates the ribbon, panel list and status bar, registers the
 * default command provider and subscribes to configuration changes, which Dispose removes again.
 * InitPresenters has to fill the presenter list before Connect, because Connect ends with
 * RefreshWindow, which builds the ribbon and opens panels only while the user is authenticated.
 * Disconnect logs off and then calls RefreshWindow, which clears the ribbon and every panel. All
 * dialogs go through ShowWpfDialog, which makes the topmost current window their owner.
 */
using DevExpress.Mvvm.UI;
using NLog;
using Dalritor.Core;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Common.Commands;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Cache;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Exceptions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Service;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Extensions;
using Dalritor.Core.Logging;
using Dalritor.Core.ModelServices.Interfaces;
using Dalritor.Core.Module;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.Security;
using Dalritor.Core.Services;
using Dalritor.ModelServices;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Configuration;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Extensions;
using Dalritor.Wpf.Controls.Helpers;
using Dalritor.Wpf.Controls.ModalDialog;
using Dalritor.Wpf.Controls.Module;
using Dalritor.Wpf.Controls.Ribbon;
using Dalritor.Wpf.Controls.StatusBar;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Dalritor.Wpf.Controls.Commands;
using DevExpress.Xpf.Core;
using ImageBrush = System.Windows.Media.ImageBrush;

namespace Dalritor.Wpf.Controls
{
    /// <summary>
    /// Класс DataContext для MainWindow.
    /// </summary>    
    // ReSharper disable once ClassNeverInstantiated.Global
    public class MainWindowViewModel : ViewModelBase, IUIApplicationService, IDisposable, IStatusBarExpandableViewModel
    {
        /// <summary>
        /// Services passed to the constructor; these fields are readonly, so they keep the same
        /// instances for the object's lifetime.
        /// </summary>
        private readonly ISecurityService _securityService;
        private readonly IAppCommandService _appCommandService;
        private readonly IModelEntityFactory _modelEntityFactory;
        private readonly ITimerEventService _timerEventService;
        private readonly IDataStructService _dataStructService;
        private readonly IDalritorVersionService _starVersionService;
        private readonly IDbConnectionManager _dbConnectionManager;
        private readonly ISysUserRepository _sysUserRepository;
        private readonly IProductInfoService _productInfoService;
        private readonly ICommandsConfigurationService _commandsConfigurationService;
        private readonly ILogger _logger;
        /// <summary>
        /// The main active control. It changes only through SetDalritorActiveControl and is read by
        /// GetMainActiveControl and CloseControl.
        /// </summary>
        private DependencyObject _starActiveControl;        
        /// <summary>
        /// Set by SetCurrentDataObject and read only by WindowCaption, where its string form is
        /// appended to the title.
        /// </summary>
        private CurrentDataObject _currentDataObject;
        /// <summary>
        /// Logo brush, built once from the product background image the first time IsLogoVisible is
        /// set to true, and reused after that.
        /// </summary>
        private Brush _logoBrush;
        /// <summary>
        /// Backing field of ApplicationMenuIsOpen, changed through SetPropertyValue.
        /// </summary>
        private bool _applicationMenuIsOpen;

        /// <summary>
        /// Создает команды MainWindow.
        /// </summary>
        public void InitCommands()
        {
            // DisonnectCommand runs Reconnect, which asks for confirmation, logs off and then
            // closes the application.
            ConnectCommand = new RelayCommand(Connect);
            DisonnectCommand = new RelayCommand(Reconnect);
            HelpCommand = new RelayCommand(ShowHelp);
            SaveAllCommand = new RelayCommand(SaveControlsData);
            CloseApplicationCommand = new RelayCommand(CloseApplication);
            
            // The provider gets this view model and the commands configuration service. Because
            // the constructor calls InitCommands, the provider is registered as soon as the object
            // exists; each further call to InitCommands creates new command objects and registers
            // one more provider.
            InitDefaultCommands();
        }

        //Регистрация команд по умолчанию
        private void InitDefaultCommands()
        {
            _appCommandService.AddProvider(new MainWindowAppCommandProvider(this, _commandsConfigurationService));
            
        }        

        /// <summary>
        /// Confirms through the themed dialog. Any answer other than Yes, including closing the
        /// dialog, leaves the session untouched.
        /// </summary>
        private void Reconnect()
        {            
                //отображение окна выхода                
            if (ShowMessageDialog(Common.Resource.Properties.Resources.DisconnectMessage, Common.Resource.Properties.Resources.DisconnectCaption, ButtonsType.YesNo, IconType.Question) != DalritorDialogResult.Yes)
                {
                    return;
                }

                // Set before the disconnect and the close, so code that runs during either of them
                // reads true.
                IsUserClickDisconnect = true;
                // Passes false because the user has already confirmed; passing true would ask
                // again with a plain MessageBox.
                SafeDisconnect(false);
                // The main window closes only after the log off has finished.
                CloseApplication();
        }

        private void CloseApplication()
        {
            Application.Current.MainWindow.Close();
        }

        private void SaveControlsData()
        {
            // Runs SaveCommand with a null parameter on every changeable control in Controls
            // order, whether or not that control reports changes.
            GetWpfControls().OfType<IChangeableRibbonControl>().ForEach(x => x.SaveCommand.Execute(null));
        }

        /// <summary>
        /// Информирует об изменениях. При необходимости предлагает сохранить их.		
        /// </summary>
        /// <returns> Было ли получено согласие на процедуру.С истемы.</returns>
        public bool ProcessChanges()
        {
            // ToArray takes one snapshot of the lazy GetWpfControls query, so the prompt text and
            // the save loop work on the same controls.
            var changeables = GetWpfControls().OfType<IChangeableRibbonControl>().Where(control => control.IsChanged).ToArray();            

            //если есть незаписанные изменения - предложить их записать
            if (changeables.Any())
            {                
                // Aggregate joins the display names with ", ", so controls named A and B give "A,
                // B". Any() above guarantees a non-empty sequence, which Aggregate requires.
                var res = ShowMessageDialog($"{Dalritor.Common.Resource.Properties.Resources.Messages_HasChangesRequest}{Environment.NewLine}{changeables.Select(control => control.ChangebleObjectDisplayName).Aggregate((x, y) => $"{x}, {y}")}", Dalritor.Common.Resource.Properties.Resources.Warning,ButtonsType.YesNoCancel, IconType.Warning);
                // Yes saves the controls in order. The first SaveChanges that returns false stops
                // the loop and returns false, and controls saved before it stay saved.
                if (res == DalritorDialogResult.Yes)
                {
                    foreach (var changable in changeables)
                    {
                        if (!changable.SaveChanges())
                        {
                            return false;    
                        }
                    }
                   
                    return true;
                }
                // No rolls back every changed control and still permits the operation.
                if (res == DalritorDialogResult.No)
                {
                    //откат обратно
                    changeables.ForEach(control => control.RejectChanges());
                    return true;
                }
                // Cancel, or any other result, refuses the operation and keeps all changes.
                return false;
            }
            // With no unsaved changes the operation is allowed without asking.
            return true;
        }

        /// <summary>
        /// Отображает и возвращает результат запроса на выход из приложения.
        /// </summary>
        /// <returns>Согласен ли пользователь на выход из приложения.</returns>
        public bool GetExitConfirmation()
        {
            // True only for Yes; closing the dialog counts as No.
            return ShowMessageDialog(Dalritor.Common.Resource.Properties.Resources.Messages_ExitConfirmation, Dalritor.Common.Resource.Properties.Resources.Warning, ButtonsType.YesNo, IconType.Question) == DalritorDialogResult.Yes;
        }

        /// <summary>    Команда подключения к БД. </summary>
        public RelayCommand ConnectCommand { get; private set; }

        /// <summary>
        /// Команда отключения от БД.
        /// </summary>
        public RelayCommand DisonnectCommand { get; private set; }

        /// <summary>
        /// Команда отображения помощи.
        /// </summary>
        public RelayCommand HelpCommand { get; private set; }

        /// <summary>
        /// Команда сохранения всех изменений.
        /// </summary>
        public RelayCommand SaveAllCommand { get; private set; }

        /// <summary>
        /// Команда закрытия приложения
        /// </summary>
        public RelayCommand CloseApplicationCommand { get; private set; }


        /// <summary>
        /// Отключается от базы данных.
        /// </summary>
        public void Disconnect()
        {            
                // The public overload delegates to Reconnect, so it also asks for confirmation and
                // then closes the main window.
                Reconnect();
        }

        private void ShowHelp()
        {
            // The help file is looked up in the application's base directory.
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "htmlhelp.chm");

            if (!File.Exists(path))
            {
                // A missing file throws, and the exception reaches whoever executed HelpCommand.
                throw new FileNotFoundException("Файл не найден", path);
            }

            // Opens the compiled help file at the given topic path, with no parent control.
            System.Windows.Forms.Help.ShowHelp(null, path, "/html/index.html");
        }

        /// <summary>
        /// Возвращает, доступна ли команда документации.
        /// </summary>
        public bool IsHelpCommandEnabled => IsLoggedIn;

        /// <summary>
        /// Возвращает, доступна ли команда инструкций.
        /// </summary>
        public bool IsInstructionsCommandEnabled => IsHelpCommandEnabled &&
                                                    _securityService.IsSecurityAllowed(
                                                        InstructionEntity.InstructionSO,
                                                        SecurityRightTypes.View, false);

        /// <summary>
        /// Возвращает, выполнен ли вход в систему.
        /// </summary>
        public bool IsLoggedIn => _securityService.IsAuthenticated();

        /// <summary>
        /// Предпринимает безопасную попытку отключиться от БД.
        /// </summary>
        /// <param name="showMessage"> Выводить ли окно с запросом на отключение. </param>
        public void SafeDisconnect(bool showMessage)
        {            
                // Only forwards to the private Disconnect. That method has a finally but no catch,
                // so exceptions from logging, saving or log off reach the caller after the window
                // has been refreshed.
                Disconnect(showMessage);
        }

        /// <summary>
        /// Подключается к БД.
        /// </summary>
        public void Connect()
        {
            // The outer try/finally makes sure the window refresh and startup commands run even
            // when a debug validation throws.
            try
            {
                try
                {
                    // Connect does not log the user in. It acts only when authentication has
                    // already succeeded, and otherwise skips straight to the checks and the
                    // finally block.
                    if (_securityService.AuthenticationService.IsAuthenticated)
                    {
                        // The connection is reloaded first and then the configuration is reread,
                        // before the theme stored in it is applied.
                        ConfigurationService.ReloadConnection();
                        ConfigurationService.Reload(false);

                        // Устанавливает дефолтную тему DevExpress
                        DevExpressThemeHelper.SetTheme(ConfigurationService.DevexpressControlsStyle);

                        // The identity name is used both in the connect log entry and in the
                        // environment log entry.
                        var user = _securityService.AuthenticationService.Identity.Name;

                        var logText = LogMessage.GetMessage(user, UserAuthenticationActivityType.Connect,
                            _starVersionService);
                        // The log write is started asynchronously and not awaited, so a failure
                        // inside it does not reach the catch blocks below.
                        LogService.AddLogActionAsync(LogAction.WriteOperational, logText);

                        var environmentInfo = new EnvironmentInfo();
                        // The resource format gets user, OS, .NET version, edition, screen size
                        // and memory in that order. The screen size is formatted as width x height
                        // from MinScreen bounds, for example "1280x1024".
                        var environmentInfoLogMessage = string.Format(
                            Common.Resource.Properties.Resources.LogMessage_GetEnvironmentMessage,
                            user,
                            environmentInfo.OperatingSystem,
                            environmentInfo.DotNetFrameworkVersion,
                            environmentInfo.ProductEdition,
                            $"{environmentInfo.MinScreen.Bounds.Width}x{environmentInfo.MinScreen.Bounds.Height}",
                            environmentInfo.TotalPhysicalMemory);
                        LogService.AddLogActionAsync(LogAction.WriteOperational, environmentInfoLogMessage);
                    }
                }
                catch (InvalidStorageVersionException ex)
                {
                    // A storage version mismatch is shown to the user. Any other exception is only
                    // logged, and Connect carries on to the finally block in both cases.
                    ShowError(ex.Message);
                }
                catch (Exception ex)
                {
                    _logger.Error(ex);
                }

                // The model consistency checks run only in debug builds and run even when nobody
                // is authenticated. Each check that returns a non-empty report is shown as a
                // warning.
                if (CompilationMode.IsDebug)
                {
                    var res = BaseEntity.ValidateEntityClasses(_modelEntityFactory, _dataStructService.GetModel());
                    if (!string.IsNullOrEmpty(res))
                    {
                        ShowMessage(res, "Test BaseEntity validation", ButtonsType.Ok, IconType.Warning);
                    }

                    var exprResult = ExpressionParsing.ValidateExpressionClasses(_dataStructService.GetModel(), _modelEntityFactory);
                    if (!string.IsNullOrEmpty(exprResult))
                    {
                        ShowMessage(exprResult, "Test Expression validation", ButtonsType.Ok, IconType.Warning);
                    }
                    // Reports duplicate entity captions and duplicate property captions; see
                    // ValidateModelCaptions.
                    var captionRes = ValidateModelCaptions(_dataStructService.GetModel());
                    if (!string.IsNullOrEmpty(captionRes))
                    {
                        ShowMessage(captionRes, "Test unique captions validation", ButtonsType.Ok, IconType.Warning);
                    }

                }
            }
            finally
            {
                // Presenters and the ribbon are rebuilt before startup commands run, so those
                // commands find the ribbon already built. When not logged in, RefreshWindow clears
                // the ribbon and panels, and ExecuteStartupAppCommands does nothing.
                RefreshWindow();
                ExecuteStartupAppCommands();
                
                // Property names are passed as strings here rather than through nameof.
                OnPropertyChanged("Controls");
                OnPropertyChanged("IsLoggedIn");
            }
        }

        /// <summary>
        /// Returns one line for each duplicate caption, or an empty string when there are none.
        /// Type captions must be unique across the whole model, while property captions are checked
        /// only within one type, because the set is cleared for each type. Example: types captioned
        /// "Order" and "Order" give one type line, and two properties captioned "Date" on different
        /// types give nothing.
        /// </summary>
        public static string ValidateModelCaptions(IModel model)
        {
            var stb = new StringBuilder();

            var typeCaptions = new HashSet<string>();
            var propCaptions = new HashSet<string>();

            foreach (var type in model.GetEntityTypes())
            {
                var typeCaption = type.GetCaption();

                // Every repeat after the first occurrence adds a line, so three types with the
                // same caption produce two lines.
                if (typeCaptions.Contains(typeCaption))
                {
                    stb.AppendLine(string.Format(
                        Common.Resource.Properties.Resources.ModelCaptions_DuplicateTypeCaption,
                        typeCaption));
                }

                typeCaptions.Add(typeCaption);
                // Clearing the set here is what limits the property check to a single type.
                propCaptions.Clear();

                foreach (var prop in type.GetProperties())
                {
                    var propCaption = prop.GetCaption();

                    if (propCaptions.Contains(propCaption))
                    {
                        stb.AppendLine(string.Format(
                            Common.Resource.Properties.Resources.ModelCaptions_DuplicatePropertyCaption,
                            propCaption, typeCaption));
                    }

                    propCaptions.Add(propCaption);
                }
            }


            return stb.ToString();
        }

        /// <summary>
        /// Writes the disconnect entry synchronously, but only while the loaded model is still
        /// current and a current user can be found; otherwise nothing is logged. A StorageException
        /// is shown in a plain MessageBox, and other exceptions propagate.
        /// </summary>
        internal void LogDisconnect()
        {
            if (_dataStructService.IsModelActual(_dataStructService.GetModel()))
            {
                var user = _sysUserRepository.GetCurrentUser();
                if (user != null)
                {
                    var logMessage = LogMessage.GetMessage(user.UserName, UserAuthenticationActivityType.Disconnect,
                        _starVersionService);
                    try
                    {
                        // Passes the user's UID and name explicitly along with the message.
                        LogService.AddLogAction(LogAction.WriteOperational, logMessage, user.UID, user.UserName);
                    }
                    catch (StorageException ex)
                    {
                        System.Windows.MessageBox.Show(ex.Message, Common.Resource.Properties.Resources.Messages_ErrorCaption);
                    }
                }
            }
        }


        /// <summary>
        /// Отключается от базы данных.
        /// </summary>
        /// <param name="showMessage"> Выводить ли окно с запросом на отключение. </param>
        private void Disconnect(bool showMessage)
        {
            // The finally block also runs when the user declines, so the window is refreshed even
            // if nothing was disconnected.
            try
            {
                if (showMessage)
                {
                    // This confirmation uses the plain WPF MessageBox, not the themed dialog that
                    // Reconnect uses.
                    if (System.Windows.MessageBox.Show(Dalritor.Common.Resource.Properties.Resources.DisconnectMessage, Dalritor.Common.Resource.Properties.Resources.DisconnectCaption, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) != System.Windows.MessageBoxResult.Yes)
                    {
                        return;
                    }
                }

                // The background task registered as "checkInternalEmails" is stopped before the
                // null check, so it stops even when there is no authentication service.
                _timerEventService.StopWork("checkInternalEmails");

                // The disconnect is logged and the configuration saved before LogOff, while the
                // session is still authenticated.
                if (_securityService.AuthenticationService != null)
                {
                    LogDisconnect();
                    ConfigurationService.Save(false);
                    _securityService.AuthenticationService.LogOff(true);
                }
            }
            finally
            {
                // After log off IsLoggedIn is false, so RefreshWindow clears the ribbon and
                // removes every panel.
                RefreshWindow();
                OnPropertyChanged("IsLoggedIn");
            }
        }

        public void EditConfiguration()
        {
            // Passes this view model as the UI service the configuration editor uses.
            ConfigurationEditor.EditConfiguration(ConfigurationService, _securityService, _dbConnectionManager, this);
        }


        #region Interface implementation

        /// <summary>
        /// Возвращает документы.
        /// </summary>
        public IEntityCache EntityCache { get; }

        /// <summary>
        /// Возвращает сервис конфигурации.
        /// </summary>
        public IConfigurationService ConfigurationService { get; }

        public ILogService LogService { get; }

        #endregion

        /// <summary>
        /// Возвращает закрывалку пиннанных панелей.
        /// </summary>
        public ICommand ClosePanelCommand { get; private set; }

        /// <summary>
        /// Возвращает и задает выбранную в ленте категорию.
        /// </summary>
        public DevExpress.Xpf.Ribbon.RibbonPageCategory SelectedCategory { get; internal set; }


        /// <summary>
        /// Filled only by InitPresenters. It is sorted by presenter priority each time it is used,
        /// not when stored.
        /// </summary>
        private readonly List<ISingletonViewCreator<ISingletonView>> _modulePresenters = new List<ISingletonViewCreator<ISingletonView>>();

        /// <summary>
        /// The main menu starts out enabled.
        /// </summary>
        private bool _isMainMenuEnabled = true;

        public MainWindowViewModel(
          ISecurityService securityService,
          IConfigurationService configurationService,
          ILogService logService,
          IAppCommandService appCommandService,
          IModelEntityFactory modelEntityFactory,
          ITimerEventService timerEventService,
          IDataStructService dataStructService,
          IDalritorVersionService starVersionService,
          IDbConnectionManager dbConnectionManager,
          ISysUserRepository sysUserRepository,
          IRecentActionsService recentActionsService,
          IProductInfoService productInfoService,
          ICommandsConfigurationService commandsConfigurationService,
          IEntityCache entityCache,
          IStatusBarFactory statusBarFactory,
          ITypedLogger<MainWindowViewModel> logger)
        {
            EntityCache = entityCache;
            _securityService = securityService;
            ConfigurationService = configurationService;
            LogService = logService;
            _appCommandService = appCommandService;
            _modelEntityFactory = modelEntityFactory;
            _timerEventService = timerEventService;
            _dataStructService = dataStructService;
            _starVersionService = starVersionService;
            _dbConnectionManager = dbConnectionManager;
            _sysUserRepository = sysUserRepository;
            _productInfoService = productInfoService;
            _commandsConfigurationService = commandsConfigurationService;
            // The typed logger wrapper is unwrapped once, and only the inner NLog logger is kept.
            _logger = logger.Instance;

            // The ribbon, the panel list and the panel-close command are created before
            // InitCommands, because the command provider registered there receives this object.
            RibbonContext = new RibbonViewModel(recentActionsService);
            Controls = new ObservableList<MainWindowItemViewModel>();
            ClosePanelCommand = new RelayCommand(DoPanelClose);
            // The status bar view model is created once with this view model and refreshed by
            // RefreshWindow.
            DalritorStatusBarViewModel = statusBarFactory.GetDalritorStatusBarViewModel(this);

            InitCommands();

            // Any configuration change brings the logo back as the document background. Dispose
            // removes this handler.
            ConfigurationService.ConfigurationChanged += ConfigServiceOnConfigurationChanged;
        }

        /// <summary>
        /// Получить текущее окно.
        /// </summary>
        /// <returns>Окно.</returns>
        protected Window GetCurrentDialog()
        {
            // Finds the window that should own a new dialog: the active window if there is one,
            // otherwise the only visible window, otherwise the visible window deepest in the Owner
            // chain. Returns null when nothing is visible, and the dialog then has no owner.
            var windows = Application.Current.Windows;
            // The window collection is copied by index into a list, and windows of type
            // WindowContentHolder are left out.
            var tempWindowCount = windows.Count;
            var tempWindows = new List<Window>(tempWindowCount);

            for (int i = 0; i < tempWindowCount; i++)
            {
                var w = windows[i];

                if (!(w is WindowContentHolder))
                {
                    tempWindows.Add(w);
                }
            }

            var currentWindow = tempWindows.FirstOrDefault(w => w.IsActive);

            if (currentWindow != null)
            {
                return currentWindow;
            }

            var visibleWindows = tempWindows.Where(w => w.IsVisible).ToArray();

            if (visibleWindows.Length == 1)
            {
                return visibleWindows[0];
            }

            if (visibleWindows.Length == 0)
            {
                return null;
            }

            // Depth counts the Owner links from a window up to its root. When an ancestor already
            // has a stored depth, that depth is added and the walk stops. Example: main window
            // (depth 0), Dialog1 owned by main (1), Dialog2 owned by Dialog1 (2), so Dialog2 is
            // chosen.
            var depths = new Dictionary<Window, int>();
            var maxDepth = 0;

            foreach (var window in visibleWindows)
            {
                var depth = 0;

                // An owner that is not visible has no stored depth, so the walk passes through it
                // and keeps counting links.
                for (var v = window.Owner; v != null; v = v.Owner)
                {
                    depth++;

                    if (depths.TryGetValue(v, out int parentDepth))
                    {
                        depth += parentDepth;
                        break;
                    }
                }

                if (maxDepth < depth)
                {
                    maxDepth = depth;
                }

                depths[window] = depth;
            }

            // When several windows share the greatest depth, the first matching entry the
            // dictionary yields is returned.
            return depths.First(pair => pair.Value == maxDepth).Key;
        }

        /// <summary>
        /// Обработка события смены конфигурации приложения.
        /// </summary>
        /// <param name="sender">Отправитель.</param>
        /// <param name="args">Аргументы события.</param>
        private void ConfigServiceOnConfigurationChanged(object sender, EventArgs args)
        {
            // Only sets IsLogoVisible; the event arguments are not read.
            ShowLogo();
        }

        #region DialogService Members

        public void ShowLogo()
        {
            IsLogoVisible = true;
        }

        /// <summary>
        /// Builds a removal question for one object or a collection and shows it as a Yes/No
        /// dialog. A single value, or a collection with exactly one element, reads as `type
        /// "value"`. Larger collections read as "selected items (N count)".
        /// </summary>
        public bool ShowRemovalConfirmation(object obj, string objType = null, string objTypePlural = null, string additionalMessage = null)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            var singleObn = default(object);
            var multipleObjs = default(object[]);

            // A string is tested before IEnumerable because a string is itself a sequence of
            // characters and would otherwise be counted as many objects.
            if (obj is string)
            {
                singleObn = (string)obj;
            }
            else if (obj is IEnumerable)
            {
                // An object[] is used as it is; any other sequence is enumerated into a new array.
                multipleObjs = (obj as object[] ?? ((IEnumerable)obj).Cast<object>().ToArray());

                // A one-element collection is handled as a single object, so a list holding one
                // entity reads like that entity.
                if (multipleObjs.Length == 1)
                {
                    singleObn = multipleObjs.First();
                    multipleObjs = null;
                }
            }
            else
            {
                singleObn = obj;
            }

            string objString;

            if (singleObn != null)
            {
                // A given objType is lowercased and wins. Otherwise an entity uses its type
                // caption, and any other object falls back to the generic object word.
                var type = objType?.ToLower();
                if (singleObn is IEntity entity && type == null)
                {
                    type = $"{Dalritor.Wpf.Controls.Properties.Resources.RemovalConfirmation_EntityOfType} {entity.EntityType.GetCaption()}";
                }
                if (type == null)
                {
                    type = $"{Dalritor.Wpf.Controls.Properties.Resources.RemovalConfirmation_Object}";
                }

                // The object's string form is quoted, for example `entity of type Order "No. 5"`.
                objString = $"{type} \"{singleObn}\"";
            }
            else if (multipleObjs != null)
            {
                // A given objTypePlural is lowercased. A collection of entities otherwise uses the
                // caption of their common type, and after that objType is used unchanged or the
                // generic plural word.
                var typePlural = objTypePlural?.ToLower();

                if (obj is IEnumerable<IEntity> && typePlural == null)
                {
                    typePlural = $"{Dalritor.Wpf.Controls.Properties.Resources.RemovalConfirmation_EntitiesOfType} {multipleObjs.Cast<IEntity>().Select(e => e.EntityType).GetCommonType().GetCaption()}";
                }
                if (typePlural == null)
                {
                    typePlural = objType ?? $"{Dalritor.Wpf.Controls.Properties.Resources.RemovalConfirmation_Objects}";
                }

                // The count is the collection length, so removing 3 rows reads "... (3 ...)".
                objString = $"{Dalritor.Wpf.Controls.Properties.Resources.RemovalConfirmation_Selected} {typePlural} ({multipleObjs.Length} {Dalritor.Wpf.Controls.Properties.Resources.RemovalConfirmation_Count})";
            }
            else
            {
                // Reached only when a one-element collection holds null: the single object is then
                // null and the multiple array has been cleared.
                throw new ArgumentException(string.Empty, nameof(obj));
            }

            var message = $"{Dalritor.Wpf.Controls.Properties.Resources.RemovalConfirmation_AreYouSure} {objString}?";

            if (additionalMessage != null)
            {
                // The extra text goes on its own line below the question.
                message = $"{message}{Environment.NewLine}{additionalMessage}";
            }

            return ShowRemovalConfirmation(message);
        }

        public bool ShowRemovalConfirmation(string message, string optionText, bool optionState, out bool optionChecked)
        {
            // The checkbox state the user leaves is returned through optionChecked. The method
            // returns true only for Yes.
            return ShowMessageDialog(message, Dalritor.Wpf.Controls.Properties.Resources.RemovalConfirmation_Caption, ButtonsType.YesNo, optionText, optionState, out optionChecked) == DalritorDialogResult.Yes;
        }

        public bool ShowRemovalConfirmation(string message)
        {
            return ShowMessageDialog(message, Dalritor.Wpf.Controls.Properties.Resources.RemovalConfirmation_Caption, ButtonsType.YesNo) == DalritorDialogResult.Yes;
        }

        public bool IsMainFormActive()
        {
            // True only when the main window is the active window. If no window is active, the
            // comparison is with null.
            return Application.Current.MainWindow == Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
        }

        public DalritorDialogResult ShowMessageDialog(string message, string caption, ButtonsType buttonsType, string optionText, bool optionState, out bool optionChecked, IconType icon = IconType.None)
        {
            // All message overloads end in the private ShowMessageDialogInternal, which builds and
            // shows a themed modal window.
            return ShowMessageDialogInternal(message, caption, buttonsType, icon, optionText, optionState, out optionChecked);
        }

        public DalritorDialogResult ShowMessageDialog(string message, string caption, ButtonsType button = ButtonsType.OK)
        {
            return ShowMessageDialogInternal(message, caption, button, IconType.None, null);
        }

        public DalritorDialogResult ShowMessageDialog(string message, string caption, ButtonsType button, IconType icon)
        {
            return ShowMessageDialogInternal(message, caption, button, icon, null);
        }

        public bool? ShowWpfDialog(Window window)
        {
            // The owner is chosen before showing, so the dialog opens over the topmost current
            // window rather than always over the main window.
            var prevWindow = SetOwner(window);
            var prevState = window.WindowState;
            // The window starts in Normal state and centred on its owner. Its requested state, for
            // example Maximized, is restored once SourceInitialized fires.
            window.WindowState = WindowState.Normal;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.SourceInitialized += (s, a) => window.WindowState = prevState;
            // ShowDialog blocks until the window closes. The window that was on top is then
            // activated again.
            var res = window.ShowDialog();
            prevWindow?.Activate();
            return res;
        }

        private Window SetOwner(Window window)
        {
            // GetCurrentDialog may return null, and the window then has no owner.
            var prevWindow = GetCurrentDialog();
            window.Owner = prevWindow;
            return prevWindow;
        }

        public void ShowError(string message)
        {
            // Error dialogs always have an OK button and the error icon.
            ShowMessageDialogInternal(message, Dalritor.Common.Resource.Properties.Resources.Common_Error, ButtonsType.Ok, IconType.Error, null);
        }

        public void ShowError(Exception ex, string caption)
        {
            ShowMessageDialogInternal(ex.Message, caption, ButtonsType.Ok, IconType.Error, null);
        }

        public void ShowMessage(string message)
        {
            // An empty caption is passed, so the dialog title is blank.
            ShowMessage(message, string.Empty);
        }

        public void ShowMessage(string message, IconType icon)
        {
            ShowMessage(message, string.Empty, ButtonsType.Ok, icon, null);
        }

        public void ShowMessage(string message, string caption)
        {
            ShowMessage(message, caption, ButtonsType.Ok, IconType.None, null);
        }

        public void ShowMessage(string message, string caption, ButtonsType button, IconType icon, string extraInfo = null)
        {
            ShowMessageDialogInternal(message, caption, button, icon, extraInfo);
        }

        public void ShowInfo(string message)
        {
            // The information dialog has no icon.
            ShowMessageDialogInternal(message, Dalritor.Common.Resource.Properties.Resources.Common_Information, ButtonsType.Ok, IconType.None, null);
        }

        public void ShowWarning(string message)
        {
            ShowMessageDialogInternal(message, Dalritor.Common.Resource.Properties.Resources.Warning, ButtonsType.Ok, IconType.Warning, null);
        }

        private DalritorDialogResult ShowMessageDialogInternal(
            string message, string caption, ButtonsType button, IconType icon, string extraInfo)
        {
            bool temp;
            // The no-option path passes an empty option text and discards the checkbox result.
            return ShowMessageDialogInternal(message, caption, button, icon, string.Empty, false, out temp, false, extraInfo);
        }

        private DalritorDialogResult ShowMessageDialogInternal(string message, string caption, ButtonsType button, IconType icon, string optionText, bool optionState, out bool optionChecked)
        {
            // The option path makes the checkbox visible and passes no extra info.
            return ShowMessageDialogInternal(message, caption, button, icon, optionText, optionState, out optionChecked, true, null);
        }

        private DalritorDialogResult ShowMessageDialogInternal(
            string message, string caption, ButtonsType button, IconType icon, string optionText, bool optionState, out bool optionChecked, bool useOption, string extraInfo)
        {
            // Null message and caption become empty strings before they reach the view models.
            message = message ?? string.Empty;
            caption = caption ?? string.Empty;

            var model = new MessageFormViewModel
            {
                Message = message,
                OptionIsVisible = useOption,
                ExtraInfo = extraInfo,
            };

            model.SetIcon(icon);

            // Option text and initial state are applied only when the checkbox is shown.
            if (useOption)
            {
                model.OptionText = optionText;
                model.OptionChecked = optionState;
            }

            var form = new MessageForm
            {
                DataContext = model,
            };

            // The dialog view model has no command provider and does not ask before cancelling.
            var vm = new WpfModalDialogViewModel(this, null, button, false)
            {
                Title = caption,
                Content = form,
            };

            // The message window sizes itself to its content and cannot be resized.
            var dialog = new WpfModalDialog
            {
                DataContext = vm,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                ShowIcon = false,
            };

            ShowWpfDialog(dialog);

            // optionChecked is false whenever the checkbox was not shown, whatever the model
            // holds.
            optionChecked = useOption && model.OptionChecked;

            // The result is read from the dialog view model after the window has closed.
            return vm.DalritorDialogResult;
        }

        public DalritorDialogResult ShowDialog(
            UIElement control, string title, ButtonsType buttonsType = ButtonsType.Ok, bool sizable = true, bool askOnCancel = false,
            bool topmost = false, string cancelMessage = null, Dictionary<string, Tuple<string, Dalritor.Core.Common.Commands.Interfaces.ICommand>> extendedButtons = null,
            ImageSource icon = null, IAppCommandProvider appCommandService = null, WindowState windowState = WindowState.Normal, bool sizeToContent = false,
            Action onCloseAction = null)
        {
            // The command provider, the cancel confirmation, extra buttons and the close callback
            // all go to the dialog view model.
            var modalDialogViewModel = new WpfModalDialogViewModel(this, appCommandService, buttonsType, askOnCancel,
                cancelMessage, extendedButtons, onCloseAction);
            // A ribbon control gets the ribbon-capable dialog window and anything else the plain
            // one. The cast gives both branches the common DXWindow type.
            var dialog = control is IRibbonControl ? new WpfRibbonModalDialog() : (DXWindow)new WpfModalDialog();

            dialog.DataContext = modalDialogViewModel;
            dialog.WindowState = windowState;
            dialog.SizeToContent = sizeToContent ? SizeToContent.WidthAndHeight : SizeToContent.Manual;
            
            // Without an icon, the window icon is hidden completely.
            if (icon != null)
            {
                modalDialogViewModel.Icon = icon;
            }
            else
            {
                dialog.ShowIcon = false;
            }
            modalDialogViewModel.Title = title;
            if (!sizable)
            {
                dialog.ResizeMode = ResizeMode.NoResize;
            }
            
            modalDialogViewModel.Content = control;

            // When the content raises its default action, the first enabled default button is
            // pressed, and the button itself is passed as the command parameter. Nothing happens
            // if no such button exists.
            if (control is IDefaultActionControl defaultActionControl)
            {
                defaultActionControl.DefaultActionFired += () =>
                {
                    var defaultButton =
                        modalDialogViewModel.Buttons.FirstOrDefault(b => b.IsEnabled && b.IsDefault);
                    defaultButton?.Command.Execute(defaultButton);
                };
            }
            
            ShowWpfDialog(dialog);

            return modalDialogViewModel.DalritorDialogResult;
        }

        #endregion

        #region UIApplicationService members

        /// <summary>
        /// Возвращает заголовок панели по ее имени.
        /// </summary>
        /// <param name="controlId"> Имя панели. </param>
        public string GetControlTitle(string controlId)
        {
            // Returns an empty string when no panel has that name.
            return Controls.FirstOrDefault(c => c.Name == controlId)?.Title ?? string.Empty;
        }

        /// <summary>
        /// Обновляет информацию в панели.
        /// </summary>
        /// <param name="control"> Объект панели. </param>
        /// <param name="title"> Новый заголовок. </param>
        /// <param name="description"> Новое описание. </param>
        /// <param name="updateTab">Нужно ли обновить таб </param>
        public void UpdateControlInfo(UIElement control, string title, string description, bool updateTab)
        {
            // Finds the panel by its control and changes only its Title. Nothing happens if the
            // control is not shown.
            var model = Controls.FirstOrDefault(it => Equals(it.Control, control));
            if (model == null)
            {
                return;
            }

            model.Title = title;
        }
        
        

        /// <summary>
        /// Уничтожает объект.
        /// </summary>
        public void Dispose()
        {
            // Removes the handler added in the constructor, so the configuration service no longer
            // keeps this object alive.
            ConfigurationService.ConfigurationChanged -= ConfigServiceOnConfigurationChanged;
        }

        /// <summary>
        /// Возвращает контрол по его имени.
        /// </summary>
        /// <typeparam name="TControl"> Тип возвращаемого контрола. </typeparam>
        /// <param name="controlName"> Имя контрола. </param>
        /// <returns> Контрол. </returns>
        public TControl GetControlByName<TControl>(string controlName) where TControl : class
        {
            // Returns null when no panel has that name or when its control is not of the requested
            // type.
            return Controls.FirstOrDefault(it => it.Name == controlName)?.Control as TControl;
        }

        /// <summary>
        /// Отображает контрол во вкладке окна.
        /// </summary>
        /// <param name="controlId"> Идентификатор контрола. </param>
        /// <param name="control">Контрол.</param>
        /// <param name="title">Заголовок/</param>
        /// <param name="activate">Нужно ли показывать сразу после открытия.</param>
        /// <param name="icon">Иконка.</param>
        /// <param name="allowDialog">Разрешено ли открывать во вкладке для разрешения возможности ошибки</param>
        public DalritorDialogResult? ShowControlOnTab(string controlId, UIElement control, string title, bool activate = true, ImageSource icon = null, bool allowDialog = true)
        {
            // Chooses between a panel and a modal dialog. A right-docked panel is used when
            // activate or allowDialog is false, when the current dialog is the main window, or
            // when only one window is open. Otherwise, for example while a modal editor is on top,
            // the control opens as a modal dialog over it.
            var active = GetCurrentDialog();

            if (!activate || !allowDialog || active == Application.Current.MainWindow || Application.Current.Windows.Count == 1)
            {
                // The panel is docked right and can be closed and floated. The tab path returns
                // null because no dialog result exists.
                Controls.Add(new MainWindowItemViewModel(this, controlId, control, title, DockStyle.Right, true, true, icon)
                {
                    IsVisible = activate,
                });

                return null;
            }
            else
            {                
                // The dialog gets an OK button, can be resized, and receives the application
                // command service as its command provider.
                return ShowDialog(control, title, ButtonsType.Ok, true, false, false, null, null, icon, _appCommandService);
            }
        }

        /// <summary>
        /// Отображает контрол в доке.
        /// </summary>
        /// <param name="controlId"> Идентификатор контрола. </param>
        /// <param name="control">Контрол.</param>
        /// <param name="title">Заголовок/</param>
        /// <param name="dockStyle">Тип дока.</param>
        /// <param name="split">Разделитель.</param>
        /// <param name="allowClose">Кнопка закрытия.</param>
        /// <param name="allowFloating">Возможность растягивать окно док.</param>
        /// <param name="activate">Нужно ли показывать сразу после открытия.</param>
        /// <param name="icon">Иконка.</param>
        public void ShowControlOnDock(string controlId, UIElement control, string title, DockStyle dockStyle, bool split, bool allowClose = true, bool allowFloating = true, bool activate = true, ImageSource icon = null)
        {
            // No existing panel with the same id is checked for, so an id can appear twice, and
            // name lookups then find the earliest one.
            Controls.Add(new MainWindowItemViewModel(this, controlId, control, title, dockStyle, allowClose, allowFloating, icon)
            {
                IsVisible = activate,
            });
        }

        /// <summary>
        /// Проверяет, отображается ли контрол в окне.
        /// </summary>
        /// <param name="controlId"> Идентификатор контрола. </param>
        /// <returns>Контрол отображается в окне.</returns>
        public bool IsControlShowed(string controlId)
        {
            // False when the id is unknown, even if a hidden panel existed before.
            var tabItem = Controls.FirstOrDefault(it => it.Name == controlId);
            return tabItem != null && tabItem.IsVisible;
        }

        public bool IsControlShowed(System.Windows.Forms.Control control)
        {
            // Compares by reference with the panel's control.
            var tabItem = Controls.FirstOrDefault(it => it.Control == control);
            return tabItem != null && tabItem.IsVisible;
        }

        /// <summary>
        /// Переименовывает контрол.
        /// </summary>
        /// <param name="controlId"> Идентификатор контрола. </param>
        /// <param name="newControlId"> Новый идентификатор контрола. </param>
        /// <param name="newCaption"> Новый чобственный заголовок. </param>
        public void RenameControl(string controlId, string newControlId, string newCaption)
        {
            // A null new id or caption keeps the old value, and an unknown id does nothing.
            var tab = Controls.FirstOrDefault(it => it.Name == controlId);

            if (tab != null)
            {
                if (newControlId != null)
                {
                    tab.Name = newControlId;
                }

                if (newCaption != null)
                {
                    tab.Title = newCaption;
                }
            }
        }

        /// <summary>
        /// Закрывает контрол.
        /// </summary>
        /// <param name="control"> Контрол. </param>
        public void CloseControl(UIElement control)
        {
            // Removes the panel, then resets the main active control if it sits inside the closed
            // element or is that element. The reset runs even when no panel matched.
            var tabItem = Controls.FirstOrDefault(it => it.Control == control);

            if (tabItem != null)
            {
                Controls.Remove(tabItem);
            }

            if (GetMainActiveControl() != null && control.IsParentOfOrEqual(GetMainActiveControl()))
            {
                // Clears the active control stored on the main window and the one held here. The
                // second call also raises DalritorActiveControlChanged.
                System.Windows.Application.Current.MainWindow.SetDalritorActiveControl(null);
                SetDalritorActiveControl(null);
            }
        }

        /// <summary>
        /// Unlike the WPF overload, this one does not touch the active control.
        /// </summary>
        public void CloseControl(System.Windows.Forms.Control control)
        {
            var tabItem = Controls.FirstOrDefault(it => it.Control == control);

            if (tabItem != null)
            {
                Controls.Remove(tabItem);
            }
        }

        /// <summary>
        /// Закрывает контрол по Id.
        /// </summary>
        /// <param name="controlId"> Control Id. </param>
        public void CloseControl(string controlId)
        {
            // Removes only the first panel with that id and does not touch the active control.
            var control = Controls.FirstOrDefault(it => Equals(it.Name, controlId));

            if (control != null)
            {
                Controls.Remove(control);
            }
        }

        /// <summary>
        /// Делает панель активной, если панель раскрывающаяся.
        /// </summary>
        /// <param name="controlId"> Идентификатор контрола. </param>
        public void ActivateControl(string controlId)
        {            
                // Sets IsActive only, without changing visibility.
                var tabItem = Controls.FirstOrDefault(it => it.Name == controlId);

                if (tabItem != null)
                {
                    tabItem.IsActive = true;
                }            
        }

        /// <summary>
        /// Показывает панель закрывающуюся.
        /// </summary>
        /// <param name="controlId"> Идентификатор контрола. </param>
        public void ShowControl(string controlId)
        {
                // Sets IsVisible only, without activating the panel.
                var tabItem = Controls.FirstOrDefault(it => it.Name == controlId);

                if (tabItem != null)
                {
                    tabItem.IsVisible = true;
                }            
        }

        /// <summary>
        /// Переключение видимости страничек
        /// </summary>
        /// <param name="controlId">Имя контрола</param>
        public void ToggleControlVisibility(string controlId)
        {
            var tabItem = Controls.FirstOrDefault(it => it.Name == controlId);
            if (tabItem == null)
            {
                return;
            }

            // Hiding leaves IsActive as it was, while showing also activates the panel.
            if (tabItem.IsVisible)
            {
                tabItem.IsVisible = false;
            }
            else
            {
                tabItem.IsVisible = true;
                tabItem.IsActive = true;
            }
        }

        /// <summary>
        /// Событие смены контрола
        /// </summary>
        public event Action<string> ActiveControlChanges;

        /// <summary>
        /// Raised by SetDalritorActiveControl each time it is called.
        /// </summary>
        public event Action<IUIApplicationService> DalritorActiveControlChanged;

        private void OnDalritorActiveControlChanged()
        {
            DalritorActiveControlChanged?.Invoke(this);
        }

        #endregion

        /// <summary>
        /// Возвращает контрол по его имени.
        /// </summary>
        /// <param name="controlName"> Имя контрола. </param>
        /// <returns> Контрол. </returns>
        public System.Windows.Forms.Control GetFormsControl(string controlName)
        {
            return GetControlByName<System.Windows.Forms.Control>(controlName);
        }

        /// <summary>
        /// Возвращает активный контрол.
        /// </summary>        
        /// <returns> Контрол. </returns>
        public UIElement GetActiveLayoutPanel()
        {
            // Returns the first panel that is active and visible and hosts a WPF element. Windows
            // Forms controls are skipped.
            return Controls.Where(model => model.IsActiveAndVisible).Select(model => model.Control).OfType<UIElement>().FirstOrDefault();
        }
        /// <summary>
        /// Возвращает Основной активный контрол.
        /// </summary>        
        /// <returns> Контрол. </returns>
        public DependencyObject GetMainActiveControl() => _starActiveControl;

        /// <summary>
        /// Возвращает текущий активный контрол.
        /// </summary>        
        /// <returns> Контрол. </returns>
        public DependencyObject GetCurrentActiveControl() => System.Windows.Application.Current.MainWindow.GetDalritorActiveControl();

        /// <summary>
        /// Устанавливает свойство WindowStarActiveControl
        /// </summary>
        /// <param name="element">Контрол</param>
        public void SetDalritorActiveControl(DependencyObject element)
        {
            // The event below fires even when the element has not changed.
            if (_starActiveControl != element)
            {
                _starActiveControl = element;
            }

            OnDalritorActiveControlChanged();
        }

        /// <summary>
        /// Возвращает контрол по его имени.
        /// </summary>
        /// <param name="controlName"> Имя контрола. </param>
        /// <returns> Контрол. </returns>
        public UIElement GetWpfControl(string controlName)
        {
            return GetControlByName<UIElement>(controlName);
        }

        /// <summary>
        /// Возвращает wpf-контролы.
        /// </summary>
        /// <returns>Контролы.</returns>
        public IEnumerable<UIElement> GetWpfControls()
        {
            // A lazy query, so each enumeration reads Controls as it is at that moment. Callers
            // that change Controls while enumerating should copy the result first.
            return from model in (IEnumerable<MainWindowItemViewModel>)Controls
                   select model.Control into element
                   where element is UIElement
                   select (UIElement)element;
        }

        /// <summary>
        /// Возвращает контролы.
        /// </summary>
        public ObservableList<MainWindowItemViewModel> Controls { get; }

        /// <summary>
        /// Raised through FireControlActivated with the old and the new panel names.
        /// </summary>
        public event Action<string, string> ControlActivated;

        public void FireControlActivated(string oldItemName, string newItemName)
        {
            ControlActivated?.Invoke(oldItemName, newItemName);
        }

        public void OnActiveControlChanged(string controlname)
        {
            ActiveControlChanges?.Invoke(controlname);
        }

        /// <summary>
        /// Была ли нажата кнопка дисконнекта
        /// </summary>
        public bool IsUserClickDisconnect { get; set; }

        /// <summary>
        /// Assigned from outside. While it is null, ShowNotification does nothing.
        /// </summary>
        public NotificationService ShowNotificationService { get; set; }

        public void ShowNotification(StatusBarExpanderContext message)
        {
            // Shown only when a service is set and the message asks for a notification.
            // Dispatcher.Invoke runs the creation on the UI thread and waits for it.
            if (ShowNotificationService != null && message.ShowNotification)
            {
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new Action(() =>
                    {
                        // The continuation runs when the notification closes and is not bound to
                        // the UI thread, which is why OnNotificationShown dispatches again.
                        ShowNotificationService.CreatePredefinedNotification(message.Text1, message.Text2, message.Text3,
                                message.ImageLarge)
                            .ShowAsync().ContinueWith(t => { OnNotificationShown(t, message); });
                    }));
            }
        }

        /// <summary>
        /// Происходит, когда уведомление закрывается
        /// </summary>
        private void OnNotificationShown(System.Threading.Tasks.Task<DevExpress.Mvvm.NotificationResult> task, object model)
        {
            // The task has already completed when the continuation runs, so Result does not wait.
            var result = task.Result;
            var context = (StatusBarExpanderContext)model;

            // Only a click on the notification (Activated) runs the expander command with the
            // message Tag. Other results, such as a timeout, do nothing.
            if (result == DevExpress.Mvvm.NotificationResult.Activated)
            {
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new Action(() => { context.Expander?.Command.Execute(context.Tag); }));
            }
        }

        /// <summary>
        /// Handler of ClosePanelCommand. Any parameter that is not a panel item is ignored.
        /// </summary>
        private void DoPanelClose(object item)
        {
            if (!(item is MainWindowItemViewModel model))
            {
                return;
            }

            if (model.Control is IChangeableRibbonControl)
            {
                // Focus moves away first, so editors that push their value when they lose focus do
                // so before IsChanged is read.
                var request = new TraversalRequest(FocusNavigationDirection.Next);

                if (Keyboard.FocusedElement is UIElement focusedElement)
                {
                    focusedElement.MoveFocus(request);
                }

                var changeable = (IChangeableRibbonControl)model.Control;
                if (changeable.IsChanged)
                {
                    // Yes saves, and a failed save keeps the panel open. No rolls back and closes
                    // it. Cancel keeps it open with its changes.
                    var res = ShowMessageDialog($"У вас есть не сохраненные изменения {changeable.ChangebleObjectDisplayName}. Вы хотите сохранить изменения?", "Предупреждение", ButtonsType.YesNoCancel, IconType.Warning);
                    if (res == DalritorDialogResult.Yes)
                    {
                        if (!changeable.SaveChanges())
                        {
                            return;
                        }   
                    }                        
                    else if (res == DalritorDialogResult.No)
                    {
                        changeable.RejectChanges();
                    }
                    else
                    {
                        return;
                    }
                }
            }

            // The matching overload is chosen by control type. Only the WPF overload also resets
            // the active control.
            if (model.Control is UIElement control)
            {
                CloseControl(control);
            }
            else if (model.Control is System.Windows.Forms.Control c)
            {
                CloseControl(c);
            }
        }

        public void SetCurrentDataObject(CurrentDataObject value)
        {
            _currentDataObject = value;
            
            // Only the caption change is announced.
            OnPropertyChanged(nameof(WindowCaption));
        }

        public string WindowCaption
        {
            get
            {
                var product = _productInfoService.ProductLabel;
                var productDescription = _productInfoService.ProductDescription;
                
                var startupDescription = new StringBuilder();

                // With label "App", description "Desk" and a current object printing "Doc 5", the
                // result is "App (Desk)  - Doc 5". Without an object it is "App (Desk) " with a
                // trailing space.
                var currentDataObjectDescription = _currentDataObject != null ? " - " + _currentDataObject : "" ;
                startupDescription.Append(currentDataObjectDescription);

                return $"{product} ({productDescription}) {startupDescription}";

            }
        }

        public RibbonViewModel RibbonContext { get; }

        public void RefreshWindow()
        {
            // Panels of presenters marked for immediate creation are opened first. The ribbon is
            // then rebuilt, ordered and refreshed, the bound flags are announced, and the status
            // bar is updated.
            RefreshPresenterControls();

            RefreshRibbonContext();
            RibbonContext.Order();
            RefreshCommandsVisibility();

            RibbonContext.RefreshRecentActions();

            DalritorStatusBarViewModel.Refresh();

            // Runs last. When logged out it removes every panel after the ribbon has been cleared.
            RefreshControlsOnLogOff();
        }

        private void RefreshCommandsVisibility()
        {
            OnPropertyChanged(nameof(IsLoggedIn));
            OnPropertyChanged(nameof(IsHelpCommandEnabled));
            OnPropertyChanged(nameof(IsInstructionsCommandEnabled));
        }

        /// <summary>
        /// Builds pages and groups for all registered commands first and then adds the item view
        /// models. The item step relies on those groups already existing.
        /// </summary>
        private void RefreshAppCommands()
        {
            if (!IsLoggedIn)
            {
                return;
            }

            var commands = _appCommandService.GetCommands().ToArray();

            RefreshRibbonContext(commands);
            foreach (var command in commands)
            {
                InternalAddCommandViewModels(command);
            }
        }

        /// <summary>
        /// Перезагружает конкретные команды.
        /// </summary>
        public void RefreshModuleCommands(string moduleName)
        {
            // Only the module's items are rebuilt, not pages or groups. A page command therefore
            // needs its page and group from an earlier full refresh, or Single below throws.
            RibbonContext.Clear(moduleName);

            foreach (var command in _appCommandService.GetCommands(moduleName))
            {
                InternalAddCommandViewModels(command);
            }

            RibbonContext.Order();
        }

        /// <summary>
        /// Создает страницы ленты и заполняет данными
        /// </summary>
        /// <param name="commands"></param>
        private void RefreshRibbonContext(IAppCommand[] commands)
        {
            // Only commands placed on a page count. Pages are grouped by the page object and added
            // through AddDistinct.
            var pages = commands.Where(app => (app.Place.Place & RibbonPlace.Page) == RibbonPlace.Page).Select(cmd => cmd.Place.Page).GroupBy(page => page).ToList();

            foreach (var page in pages)
            {
                var pageModel = new PageModel
                {
                    Name = page.Key.Name,
                    Caption = page.Key.Caption,
                    OrderNum = page.Key.Order
                };

                RibbonContext.DefaultCategory.Pages.AddDistinct(pageModel);
            }

            // Covers every page in the default category, including pages added earlier. Groups are
            // matched by page name and taken from each command's category.
            foreach (var ribbonPageModel in RibbonContext.DefaultCategory.Pages)
            {
                var groups = commands.Where(app => (app.Place.Place & RibbonPlace.Page) == RibbonPlace.Page && app.Place.Page.Name == ribbonPageModel.Name)
                    .Select(cmd => cmd.Place.Category)
                    .GroupBy(cat => cat)
                    .Select(grouping => new PageGroupModel
                    {
                        Name = grouping.Key.Name,
                        Caption = grouping.Key.Caption,
                        OrderNum = grouping.Key.Order
                    })
                    .ToList();
                foreach (var pageGroupModel in groups)
                {
                    ribbonPageModel.Groups.AddDistinct(pageGroupModel);
                }
            }
        }

        /// <summary>
        /// Добавляет модели для каждого места размещения команды
        /// </summary>
        /// <param name="cmd">команда приложения</param>
        private void InternalAddCommandViewModels(IAppCommand cmd)
        {
            // The placement flags are checked separately, so a command marked for both header and
            // toolbar appears in both.
            if ((cmd.Place.Place & RibbonPlace.Header) == RibbonPlace.Header)
            {
        
                AddCommandViewModel(cmd, RibbonContext.HeaderItems);
            }

            if ((cmd.Place.Place & RibbonPlace.Menu) == RibbonPlace.Menu)
            {
                // Only the application menu applies the menu settings, which may group commands
                // into a popup per category.
                AddCommandViewModel(cmd, RibbonContext.MenuItems, true);
                }

            if ((cmd.Place.Place & RibbonPlace.Page) == RibbonPlace.Page)
            {
                // Single requires exactly one group with the command's category name among pages
                // of that name. Zero or several matches throw InvalidOperationException.
                var group = RibbonContext.DefaultCategory.Pages.Where(page => page.Name == cmd.Place.Page.Name).SelectMany(page => page.Groups).Single(group => group.Name == cmd.Place.Category.Name);
                AddCommandViewModel(cmd, group.Commands);               
            }

            if ((cmd.Place.Place & RibbonPlace.Toolbar) == RibbonPlace.Toolbar)
            {
                AddCommandViewModel(cmd, RibbonContext.QuickLinks);
            }
        }

        /// <summary>
        /// Добавляет или обновляет модель.
        /// </summary>
        /// <param name="command">команда приложения</param>
        /// <param name="parentViewModels">список родительских моделей</param>
        /// <param name="useMenuSettings">то ли учитывать настройки отображения в меню</param>
        private void AddCommandViewModel(IAppCommand command, IList<RibbonBarItemViewModel> parentViewModels, bool useMenuSettings = false)
        {
            RibbonBarItemViewModel contextMenu = null;
            // When the category asks for grouping in the menu, a popup named after the category is
            // found or created, and the command goes under it.
            if (useMenuSettings && command.Place.Category.GroupInContextMenu)
            {
                //getting group command for group in context menu, create it if it's not exist
                contextMenu = parentViewModels.FirstOrDefault(vm => vm.Name == command.Place.Category.Name);
                if (contextMenu == null)
                {
                    // The placeholder command does nothing, because the item only opens a popup.
                    contextMenu = new RibbonBarItemViewModel(
                        new CommonAppCommand(string.Empty, command.Place.Category.Name, command.Place.Category.Caption,
                            command.Place.Category.Icon, command.Place.Category.LargeIcon,
                            new AppCommandPlace(new CommandPath(null, command.Place.Category, command.Place.Page,
                                command.Place.Category.Order), command.Place.Place), ToolBarItemType.PopupMenu,
                            new RelayCommand(() =>
                            {
                                // ignored
                            })), true);
                    parentViewModels.Add(contextMenu);
                }
            }

            // construct model for commands with path
            if (command.Place.Path.PathItems != null)
            {
                // The list is copied only for searching; new path nodes are added to the real list
                // or popup below.
                var parentSubCommands = contextMenu?.SubCommands ?? parentViewModels.ToList();
                var caption = command.Place.Path.PathItems.PathPart.FixUnderlines();
                // An existing node is matched by caption against the path part after
                // FixUnderlines. A new node gets the FixCommandName result as its name and the raw
                // path part as its caption.
                var currentPath = parentSubCommands.FirstOrDefault(cmd => cmd.Caption == caption);
                if (currentPath == null)
                {
                    var innerCommandPath = new CommandPath(null, command.Place.Category, command.Place.Page,
                        command.Place.Order);
                    currentPath = new RibbonBarItemViewModel(
                        new CommonAppCommand(string.Empty,
                            command.Place.Path.PathItems.PathPart
                                .FixCommandName(), command.Place.Path.PathItems.PathPart,
                            command.Place.Path.PathItems.Icon, command.Place.Path.PathItems.LargeIcon,
                            new AppCommandPlace(innerCommandPath, command.Place.Place),
                            ToolBarItemType.PopupMenu,
                            new RelayCommand(() =>
                            {
                                // ignored
                            })), useMenuSettings);
                    if (contextMenu == null)
                    {
                        parentViewModels.Add(currentPath);
                    }
                    else
                    {
                        contextMenu.AddSubCommand(currentPath);
                    }
                }

                // Commands with a path always go one level down, under the path node.
                currentPath.AddSubCommand(CreateCommandViewModel(command, useMenuSettings));
            }
            else
            {
                // group in context menu accumulate all commands
                if (contextMenu != null)
                {
                    contextMenu.AddSubCommand(
                        CreateCommandViewModel(command, true));
                }
                else
                {
                    parentViewModels.Add(CreateCommandViewModel(command, useMenuSettings));
                }
            }
        }

        private RibbonBarItemViewModel CreateCommandViewModel(IAppCommand model, bool useMenuSettings) =>
            new RibbonBarItemViewModel(model, useMenuSettings);

        private void RefreshRibbonContext()
        {
            // When logged out, the whole ribbon is cleared and nothing is rebuilt.
            if (!IsLoggedIn)
            {
                RibbonContext.Clear();
                return;
            }

            // Every presenter type must carry DataPresenterControlAttribute; its Priority orders
            // the presenters, lowest first. The query is lazy and is sorted again on each of the
            // two enumerations below.
            var sortedPresenters =
                _modulePresenters.OrderBy(x =>
                    x.GetType().GetCustomAttribute<DataPresenterControlAttribute>(false).Priority);

            RefreshRibbonContext(sortedPresenters.Select(presenter => presenter.ToolBarCommand).ToArray());
            foreach (var presenter in sortedPresenters)
            {
                InternalAddCommandViewModels(presenter.ToolBarCommand);
            }

            // Registered application commands are added after the presenter commands.
            RefreshAppCommands();
        }

       private void RefreshPresenterControls()
        {
            if (!IsLoggedIn)
            {
                return;
            }

            // Executes the toolbar command of each presenter marked CreateImmediately, in priority
            // order, on every refresh while logged in.
            foreach (var elem in _modulePresenters.Where(x => x.CreateImmediately).OrderBy(x => x.GetType().GetCustomAttribute<DataPresenterControlAttribute>(false).Priority))
            {
                elem.ToolBarCommand.Execute();
            }
        }

        private void RefreshControlsOnLogOff()
        {
            if (IsLoggedIn)
            {
                return;
            }            

            // Logging out removes every panel, including ones with unsaved changes.
            Controls.Clear();
        }

        private void ExecuteStartupAppCommands()
        {
            if (!IsLoggedIn)
            {
                return;
            }

            // ToArray copies the list first, so a command that changes the registered commands
            // while running does not disturb the loop.
            foreach (var cmd in _appCommandService.GetCommands().Where(c => c.ExecuteOnStartup).ToArray())
            {
                cmd.Execute();
            }
        }
        
        /// <summary>
        /// Set only by the IsLogoVisible setter.
        /// </summary>
        public Brush DocumentBrush { get;
            private set;
        }

        /// <summary>
        /// The brush used when the logo is hidden.
        /// </summary>
        public Brush DefaultDocumentBrush { get; set; }

        public bool IsLogoVisible
        {
            // Before anything is assigned, both brushes are null, so the getter already returns
            // true.
            get => Equals(DocumentBrush, _logoBrush);
            set
            {
                if (value)
                {
                    if (_logoBrush == null)
                    {                        
                        // The image is encoded as PNG in memory. OnLoad makes EndInit read all the
                        // pixels, so the stream can be disposed right after.
                        using (var stream = new MemoryStream())
                        {
                            _productInfoService.BackgroundImage.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                            stream.Position = 0;
                            var bitmap = new System.Windows.Media.Imaging.BitmapImage();
                            bitmap.BeginInit();
                            bitmap.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                            bitmap.StreamSource = stream;
                            bitmap.EndInit();

                            // Uniform stretch scales the logo without changing its aspect ratio.
                            _logoBrush = new ImageBrush(bitmap)
                            {
                                Stretch = Stretch.Uniform
                            };
                        }                        
                    }
                    DocumentBrush = _logoBrush;
                }
                else
                {
                    DocumentBrush = DefaultDocumentBrush;
                }
                // Only the DocumentBrush change is announced to bindings.
                OnPropertyChanged(nameof(DocumentBrush));
            }
        }

        public bool IsMainMenuEnabled
        {
            get => _isMainMenuEnabled;
            // SetPropertyValue stores the value and announces the change.
            set => SetPropertyValue(ref _isMainMenuEnabled, value, nameof(IsMainMenuEnabled));
        }

        public bool ApplicationMenuIsOpen
        {
            get => _applicationMenuIsOpen;
            set => SetPropertyValue(ref _applicationMenuIsOpen, value, nameof(ApplicationMenuIsOpen));
        }

        #region Команды главного меню

        /// <summary>
        /// Menu captions are read from the localized resources on every get.
        /// </summary>
        public string MenuOperationsCaption => Dalritor.Common.Resource.Properties.Resources.AppMenu_Operations;
        public string MenuCommonCaption => Dalritor.Common.Resource.Properties.Resources.AppMenu_Common;
        public string MenuManageCaption => Dalritor.Common.Resource.Properties.Resources.AppMenu_Manage;
        public string MenuFileCaption => Dalritor.Common.Resource.Properties.Resources.AppMenu_File;
        public string MenuToolsCaption => Dalritor.Common.Resource.Properties.Resources.AppMenu_Tools;
        public string MenuReportsCaption => Dalritor.Common.Resource.Properties.Resources.AppMenu_Reports;
        public string MenuSearchCaption => Dalritor.Common.Resource.Properties.Resources.AppMenu_Search;
        public string MenuWindowsCaption => Dalritor.Common.Resource.Properties.Resources.AppMenu_Windows;
        public string MenuHelpCaption => Dalritor.Common.Resource.Properties.Resources.AppMenu_Help;
        public string MenuInstructionsCaption => Dalritor.Common.Resource.Properties.Resources.AppMenu_Instructions;
        #endregion

        #region presenters and commands init

        /// <summary>
        /// Adds, and does not replace, the presenters for which the user has the ViewAdd right on
        /// the security object named after the presenter. The right is checked once here, not on
        /// later refreshes, and calling the method twice adds the same presenters again.
        /// </summary>
        public void InitPresenters(IEnumerable<ISingletonViewCreator<ISingletonView>> modulePresenters)
        {
            _modulePresenters.AddRange(
                modulePresenters.Where(it =>
                                           _securityService.IsSecurityAllowed(
                                                 CustomSecurityObject.GetSecurityObjectBySoid(it.PresenterName),
                                                 SecurityRightTypes.ViewAdd, false)));            
        }
        #endregion presenters and commands init

        /// <summary>
        /// Created in the constructor and refreshed at the end of each RefreshWindow.
        /// </summary>
        public DalritorStatusBarViewModel DalritorStatusBarViewModel { get; }
    }
}
