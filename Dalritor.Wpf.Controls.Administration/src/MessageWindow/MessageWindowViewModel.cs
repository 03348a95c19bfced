/*
 * Backs a console window that shows log lines and runs typed script commands through a hosted
 * script engine. Log events reach it through a weak event listener and are appended, one entry per
 * text line, to a lock-guarded collection that the view binds to; that collection is what gets
 * saved to a file, while the selected subset is what gets copied to the clipboard. Commands run
 * against a script scope, and SetVariable both stores values in a scope and lists callable ones as
 * completion entries. Every executed command goes into a history without duplicates, which is
 * persisted as one configuration value and walked with the previous/next commands.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Principal;
using System.Text;
using System.Windows;
using System.Windows.Input;

using IronPython.Runtime;

using Microsoft.Scripting.Hosting;
using Microsoft.Win32;

using NLog;

using Dalritor.Common.Resource.Properties;

using Dalritor.Core;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Cryptography;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StructureProvider;
using Dalritor.Core.Extensions;
using Dalritor.Core.ModelServices.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Core.Services;
using Dalritor.ModelServices;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Log;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.LongOperation;
using Dalritor.Core.Logging;
using Dalritor.Core.DataStruct.Helpers;

namespace Dalritor.Wpf.Controls.MessageWindow
{
    public partial class MessageWindowViewModel : ViewModelBase, IWeakEventListener
    {
        #region Конструктор и поля

        private readonly IModelLogService _modelLogService;
        private readonly IConfigurationService _configurationService;
        private readonly ISecurityService _securityService;
        private readonly IScriptActionRepository _scriptActionRepository;
        private readonly IDataStructService _dataStructService;
        private readonly ITimerEventService _timerEventService;
        private readonly IUIApplicationService _uiApplicationService;
        private readonly ISqlAdapter _sqlAdapter;
        private readonly IStructureProvider _baseStructureProvider;
        private readonly IDbConnectionManager _dbConnectionManager;
        private readonly IEntityManager _entityManager;
        private readonly ILongOperationExecutor _longOperationExecutor;
        /// <summary>
        /// The history is stored as a single configuration string under this key, with commands
        /// joined by the separator below, for example "a~b~c".
        /// </summary>
        private const string SCRIPT_HISTORY_SETTING_NAME = "ScriptHistory";
        private const string SCRIPT_HISTORY_SEPARATOR = "~";
        /// <summary>
        /// Engine and scope that DoExecuteScript runs every command against; state set by one
        /// command stays in the scope for the next.
        /// </summary>
        private ScriptEngine _engine;
        private ScriptScope _scope;
        private string _tempDirectory;
        private string _scriptText;
        private bool _showScriptEditor;
        /// <summary>
        /// Selection range in the editor, exposed so the view can read or set the selected part of
        /// the script text.
        /// </summary>
        private int _scriptTextSelectionStart;
        private int _scriptTextSelectionLength;

        private readonly RelayCommand _executeScriptCommand;
        private readonly RelayCommand _clearCommand;
        private readonly RelayCommand _saveCommand;
        private readonly RelayCommand _copyCommand;
        private readonly RelayCommand _selectPreviousHistoryCommand;
        private readonly RelayCommand _selectNextHistoryCommand;
        private readonly ILogger _logger;

        public MessageWindowViewModel
            (IModelLogService modelLogService,
            IConfigurationService configurationService,
            ISecurityService securityService,
            IScriptActionRepository scriptActionRepository,
            IDataStructService dataStructService,
            ITimerEventService timerEventService,
            IUIApplicationService uiApplicationService,
            ISqlAdapter sqlAdapter,
            IStructureProvider baseStructureProvider,
            IDbConnectionManager dbConnectionManager,
            IEntityManager entityManager,
            ILongOperationExecutor longOperationExecutor,
            ITypedLogger<MessageWindowViewModel> logger,
            ILogSource logSource)
        {
            this._modelLogService = modelLogService;
            this._configurationService = configurationService;
            this._securityService = securityService;
            this._scriptActionRepository = scriptActionRepository;
            this._dataStructService = dataStructService;
            this._timerEventService = timerEventService;
            this._uiApplicationService = uiApplicationService;
            this._sqlAdapter = sqlAdapter;
            this._baseStructureProvider = baseStructureProvider;
            this._dbConnectionManager = dbConnectionManager;
            this._entityManager = entityManager;
            this._longOperationExecutor = longOperationExecutor;
            this._logger = logger.Instance;

            // A weak event listener is registered so that the log source does not keep this view
            // model alive; events come back through ReceiveWeakEvent.
            LogReceivedEventManager.AddListener(logSource, this);

            // Each command forwards to the matching Do* method and has no can-execute condition.
            this._executeScriptCommand = new RelayCommand(() => this.DoExecuteScript());
            this._clearCommand = new RelayCommand(() => this.DoClear());
            this._saveCommand = new RelayCommand(() => this.DoSave());
            this._copyCommand = new RelayCommand(() => this.DoCopy());
            this._selectPreviousHistoryCommand = new RelayCommand(() => this.DoSelectPreviousHistory());
            this._selectNextHistoryCommand = new RelayCommand(() => this.DoSelectNextHistory());

            this.ScriptCommandsSource = new ObservableCollection<String>();
            // Going through the property rather than the field matters for true, because the
            // setter then starts the script engine; false here only stores the flag.
            this.ShowScriptEditor = false;
            this.ScriptText = string.Empty;

            // Runs last, so _scriptHistory, which is initialised at its declaration, already
            // exists when the persisted commands are loaded into it.
            this.Initialize();
        }

        private void Initialize()
        {
            // A missing setting defaults to an empty string, and splitting with RemoveEmptyEntries
            // then gives no commands, so the history starts empty. "a~~b" gives ["a", "b"].
            var history = _configurationService.GetValue(SCRIPT_HISTORY_SETTING_NAME, string.Empty).Trim();
            var commands =
                history.Split(SCRIPT_HISTORY_SEPARATOR, StringSplitOptions.RemoveEmptyEntries);
            this._scriptHistory.AddRange(commands);
        }

        #endregion

        #region Команды

        /// <summary>
        /// Commands ordered oldest to newest. _historyPosition is the index shown by the last
        /// previous/next step, and -1 means "not browsing", so the next Previous starts from the
        /// newest entry.
        /// </summary>
        private readonly List<String> _scriptHistory = new List<String>();
        private int _historyPosition = -1;

        private static String GetMessageText(IEnumerable<Tuple<String, LogLevel>> messages)
        {
            // Joins the first item of every tuple and puts a newline after each one, so the result
            // has a trailing newline; an empty sequence gives "".
            return messages.Aggregate("", ((a, s) => a + s.Item1 + Environment.NewLine));
        }

        /// <summary>
        /// Содержимое редактируемого скрипта
        /// </summary>
        public String ScriptText
        {
            get => this._scriptText;
            set => this.SetPropertyValue(ref this._scriptText, value, "ScriptText");
        }

        /// <summary>
        /// Признак отображения редактора скрипта
        /// </summary>
        public Boolean ShowScriptEditor
        {
            get => this._showScriptEditor;
            set
            {
                // The engine is set up on every assignment of true, even if the editor is already
                // shown, and before the flag changes, so anything reacting to the change sees a
                // ready engine.
                if (value)
                {
                    this.InitializeScriptEngine();
                }

                this.SetPropertyValue(ref this._showScriptEditor, value, "ShowScriptEditor");
            }
        }

        /// <summary>
        /// Событие изменения текста скрипта
        /// </summary>
        public event Action ScriptTextUpdated;

        /// <summary>
        /// Выбранный текст скрипта
        /// </summary>
        public Int32 ScriptTextSelectionStart
        {
            get => this._scriptTextSelectionStart;
            set => this.SetPropertyValue(ref this._scriptTextSelectionStart, value, "ScriptTextSelectionStart");
        }

        /// <summary>
        /// Выбранный текст скрипта
        /// </summary>
        public Int32 ScriptTextSelectionLength
        {
            get => this._scriptTextSelectionLength;
            set => this.SetPropertyValue(ref this._scriptTextSelectionLength, value, "ScriptTextSelectionLength");
        }

        /// <summary>
        /// Источник команд языка
        /// </summary>
        public ObservableCollection<String> ScriptCommandsSource { get; }

        /// <summary>
        /// Выводит сообщение на форму
        /// </summary>
        /// <param name="message">Сообщение</param>
        /// <param name="logLevel">Уровень лога</param>
        /// <param name="showDateTime">Выводить дату и время</param>
        public void PrintMessage(String message, LogLevel logLevel, Boolean showDateTime = true)
        {
            // Builds "[time] user: message". Only the first line of a multi-line message gets the
            // prefix, because the text is split after the prefix is added.
            var builder = new StringBuilder();
            if (showDateTime)
            {
                builder.Append("[").Append(DateTime.Now).Append("] ");
            }

            var authenticationService = this._securityService.AuthenticationService;
            if (authenticationService.IsAuthenticated)
            {
                // The user name is added only for an authenticated session; otherwise the line
                // goes straight from the time to the message.
                builder.Append(authenticationService.Identity.Name).Append(": ");
            }

            builder.Append(message);

            // Writers take the same lock that ThreadSafeCollection registers for WPF bindings, so
            // messages raised on worker threads can be added while the view reads the collection.
            lock (this.Messages.SyncLock)
            {
                // Each non-empty line becomes its own entry with the same level. "[t] u:
                // a\r\n\r\nb" (with "\r\n" as the newline) gives two entries, "[t] u: a" and "b";
                // an empty message with no prefix adds nothing.
                this.Messages.AddRange(builder.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries)
                    .Select(s => new Tuple<String, LogLevel>(s, logLevel)));
            }
        }

        /// <summary>
        /// Очищает список сообщений
        /// </summary>
        public void Clear()
        {
            lock (this.Messages.SyncLock)
            {
                this.Messages.Clear();
            }
        }

        /// <summary>
        /// Сообщения для вывода
        /// </summary>
        public ThreadSafeCollection<Tuple<String, LogLevel>> Messages { get; } =
            new ThreadSafeCollection<Tuple<String, LogLevel>>();

        /// <summary>
        /// Выбранные сообщения
        /// </summary>
        public ObservableCollection<Tuple<String, LogLevel>> SelectedMessages { get; } =
            new ObservableCollection<Tuple<String, LogLevel>>();

        /// <summary>
        /// Команда выполнения скрипта
        /// </summary>
        public ICommand ExecuteScriptCommand => this._executeScriptCommand;

        /// <summary>
        /// Команда очистки окна
        /// </summary>
        public ICommand СlearCommand => this._clearCommand;

        /// <summary>
        /// Команда сохранения сообщений в файл
        /// </summary>
        public ICommand SaveCommand => this._saveCommand;

        /// <summary>
        /// Команда копирования в буфер выделенных строк
        /// </summary>
        public ICommand CopyCommand => this._copyCommand;

        /// <summary>
        /// Выбор предыдущего сообщения
        /// </summary>
        public ICommand SelectPreviousHistoryCommand => this._selectPreviousHistoryCommand;

        /// <summary>
        /// Выбор следующего сообщения
        /// </summary>
        public ICommand SelectNextHistoryCommand => this._selectNextHistoryCommand;

        #endregion

        #region Методы обработки команд

        /// <summary>
        /// Выполняет скрипт
        /// </summary>
        private void DoExecuteScript()
        {
            // The text is trimmed only for running and logging. The history below stores the
            // untrimmed ScriptText, and the saved string is trimmed per entry.
            var scriptText = ScriptText.Trim();

            // A blank editor runs nothing and leaves the history and the history position
            // unchanged.
            if (string.IsNullOrEmpty(scriptText))
            {
                return;
            }

            this.Log(scriptText);
            // Every backslash is doubled before the engine sees the text, so a\b is run as a\\b;
            // the audit message below also records this doubled form.
            scriptText = scriptText.Replace("\\", "\\\\");

            String statusText;
            try
            {
                // Blocks the calling thread until the script finishes, and any exception is turned
                // into a status text instead of reaching the command.
                this._engine.Execute(scriptText, this._scope);
                statusText = Resources.ScriptCommandCompleted;
            }
            catch (UnboundNameException)
            {
                // An undefined name in the script is reported as an unknown command rather than as
                // a general execution error carrying the exception message.
                statusText = Resources.ScriptCommandUnknown;
            }
            catch (Exception ex)
            {
                statusText = string.Format(Resources.ScriptCommandExecutionError, ex.Message);
            }

            var logMessage = string.Format(Resources.ScriptCommandExecutionResult, scriptText, statusText);
            // Written after every non-blank run, whether it succeeded or failed, together with its
            // status text.
            this._modelLogService.AddLogAction(LogAction.ConsoleScriptCommand, logMessage);

            // The exact text is removed first and then appended, so repeating a command moves it
            // to the newest slot instead of adding a copy. History [a, b] plus running a gives [b,
            // a].
            if (this._scriptHistory.Contains(ScriptText))
            {
                this._scriptHistory.Remove(ScriptText);
            }

            this._scriptHistory.Add(ScriptText);
            // The whole history is saved again after each command, so the persisted value always
            // matches the in-memory list.
            var history = string.Join(SCRIPT_HISTORY_SEPARATOR, this._scriptHistory.Select(l => l.Trim()));
            this._configurationService.SetValue(SCRIPT_HISTORY_SETTING_NAME, history);
            // Resets browsing, so the next Previous shows the command just run, and then clears
            // the editor for new input.
            this._historyPosition = -1;
            ScriptText = string.Empty;
        }

        /// <summary>
        /// Очищает окно сообщений
        /// </summary>
        private void DoClear()
        {
            this.Clear();
        }

        /// <summary>
        /// Сохраняет историю сообщений на диск
        /// </summary>
        private void DoSave()
        {
            var saveFileDialog = new SaveFileDialog
            {
                Title = Dalritor.Wpf.Controls.Properties.Resources.Save,
                DefaultExt = "txt",
                FileName = "System message",
                Filter = Dalritor.Common.Resource.Properties.Resources.FileFilters_TextFilter
            };

            // ShowDialog returns a nullable bool; both Cancel (false) and closing the dialog
            // (null) end here without writing.
            var dialogResult = saveFileDialog.ShowDialog();
            if (dialogResult != true)
            {
                return;
            }

            var streamWriter = new System.IO.StreamWriter(saveFileDialog.FileName);
            // The messages are joined while the lock is held, so log lines added from other
            // threads cannot change the collection during the write.
            lock (this.Messages.SyncLock)
            {
                streamWriter.Write(GetMessageText(this.Messages));
            }
            streamWriter.Flush();
            streamWriter.Close();
        }

        /// <summary>
        /// Копирует в буфер выделенные строки
        /// </summary>
        private void DoCopy()
        {
            // Copies only the rows selected in the view, one per line; with nothing selected the
            // clipboard is set to an empty string.
            Clipboard.SetData(DataFormats.UnicodeText, GetMessageText(this.SelectedMessages));
        }

        /// <summary>
        /// Выбирает предшествующую команду
        /// </summary>
        public void DoSelectPreviousHistory()
        {
            // When browsing starts, the position is put one past the end, so the decrement below
            // lands on the newest entry. History [a, b, c]: -1 becomes 3, then 2, and c is shown.
            if (this._historyPosition < 0 && this._scriptHistory.Count > 0)
            {
                this._historyPosition = this._scriptHistory.Count;
            }

            // At position 0 nothing moves: the oldest entry stays selected and the text is not
            // replaced.
            if (this._historyPosition > 0)
            {
                this._historyPosition--;
                this.ScriptText = this._scriptHistory[this._historyPosition];
                this.ScriptTextUpdated?.Invoke();
            }

            // With a single entry the position stays at 0 after the first step, so the step above
            // can no longer reload it. This restores that entry if the editor has been cleared
            // since.
            if ((this._historyPosition == 0) && (this._scriptHistory.Count == 1) && (this.ScriptText == string.Empty))
            {
                this.ScriptText = this._scriptHistory[this._historyPosition];
                this.ScriptTextUpdated?.Invoke();
            }
        }

        /// <summary>
        /// Выбирает последующую команду
        /// </summary>
        public void DoSelectNextHistory()
        {
            // Moves toward newer entries only while browsing (position 0 or more) and stops at the
            // newest. History [a, b, c] at position 1 goes to 2 and shows c; at 2 nothing happens.
            if (this._historyPosition >= 0 && this._historyPosition < this._scriptHistory.Count - 1)
            {
                this._historyPosition++;
                this.ScriptText = this._scriptHistory[this._historyPosition];
                this.ScriptTextUpdated?.Invoke();
            }
        }
        #endregion

        #region Методы, доступные в скриптах

        private void SetVariable(ScriptScope scope, string name, object value)
        {
            scope.SetVariable(name, value);
            // Action must be tested first because it is itself a MulticastDelegate. Delegates
            // without parameters complete as "name()", and other delegates as "name(" so that
            // arguments can be typed; values that are not delegates are not listed at all.
            if (value is Action)
            {
                this.ScriptCommandsSource.Add(name + "()");
            }
            else if (value is MulticastDelegate)
            {
                this.ScriptCommandsSource.Add(name + "(");
            }
        }

        /// <summary>
        /// Записывает сообщение в лог
        /// </summary>
        private void WriteToLog(String message)
        {
            this.Log(message);
        }

        /// <summary>
        /// Выводит список объектов модели и их частичное содержимое в лог
        /// </summary>
        private void ListModels()
        {
            var modelRecordCount = SqlHelper.GetModelRecordCount(this._dbConnectionManager);
            // Only the details of this many records are fetched, while the total count covers the
            // whole model.
            var recordCount = 20;
            var modelRecordsInfo = SqlHelper.GetModelRecordsInfo(recordCount, this._dbConnectionManager);
            var message = $"Всего записей модели данных: {modelRecordCount}. Информация о {recordCount} записях:{Environment.NewLine}" +
                          modelRecordsInfo;

            this.Log(message);
        }

        /// <summary>
        /// Обновление модели данных
        /// </summary>
        private async void ProvideStructure()
        {
            // The "checkInternalEmails" timer job is stopped for the rebuild and started again
            // afterwards with an empty callback and a five-minute interval.
            this._timerEventService.StopWork("checkInternalEmails");
            // The rebuild runs as a long operation and is awaited, so the refreshes below run only
            // after it completes. The method is async void, so an exception here is not returned
            // to the script that called it.
            await this._longOperationExecutor.ExecuteTaskAsync(status =>
            {
                this._baseStructureProvider.ProvideModel(this._dataStructService.GetModel(), status, true, true);
                return true;
            });
            // The entity manager and SQL adapter are refreshed after the model is applied, so that
            // later queries work with the rebuilt structure.
            this._entityManager.Refresh();
            this._sqlAdapter.Refresh();
            this._timerEventService.StartWork("checkInternalEmails", obj => { }, TimeSpan.FromMinutes(5));

            // The status bar is reached through the main window's DataContext, which is cast
            // directly to MainWindowViewModel, and the call is marshalled to the UI thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var mainWindowViewModel =
                    (MainWindowViewModel)Application.Current.MainWindow.DataContext;
                mainWindowViewModel.DalritorStatusBarViewModel.OnIsStatusProvideStructureVisibleChanged();
            });
        }

        /// <summary>
        /// Обновляет полнотекстовое представление
        /// </summary>
        private void DoFullTextView()
        {
            // Same stop, refresh and restart sequence as ProvideStructure, except that the
            // full-text view is rebuilt synchronously on the calling thread.
            this._timerEventService.StopWork("checkInternalEmails");
            this._baseStructureProvider.CreateFullTextView(true);
            this._entityManager.Refresh();
            this._sqlAdapter.Refresh();
            this._timerEventService.StartWork("checkInternalEmails", obj => { }, TimeSpan.FromMinutes(5));
        }

        /// <summary>
        /// Обновление вычисляемых свойств
        /// </summary>
        private async void ProvideCalcuated()
        {
            this._timerEventService.StopWork("checkInternalEmails");
            await this._longOperationExecutor.ExecuteTaskAsync(status =>
            {
                // Same sequence as ProvideStructure but with the last ProvideModel flag set to
                // false, and without the status bar update at the end.
                this._baseStructureProvider.ProvideModel(this._dataStructService.GetModel(), status, true, false);
                return true;
            });
            this._entityManager.Refresh();
            this._sqlAdapter.Refresh();
            this._timerEventService.StartWork("checkInternalEmails", obj => { }, TimeSpan.FromMinutes(5));
        }

        /// <summary>
        /// Создание или обновление хранимых процедур по вычислению накопительных вычисляемых свойств
        /// </summary>
        public void CreateUpdateAllCalculated()
        {
            this._baseStructureProvider.CreateUpdateAllCalculatedPropertiesProcedure(this._dataStructService.GetModel());
        }

        /// <summary>
        /// Делает указанный тип системным
        /// </summary>
        private void MakeTypeAsSystem(string entityTypeName)
        {
            ChangeTypeSystemInfo(entityTypeName, isSystem: true);
        }

        /// <summary>
        /// Делает указанный тип несистемным
        /// </summary>
        private void MakeTypeAsNonSystem(string entityTypeName)
        {
            ChangeTypeSystemInfo(entityTypeName, isSystem: false);
        }

        /// <summary>
        /// Изменяет информацию о системности типа
        /// </summary>
        private void ChangeTypeSystemInfo(string entityTypeName, bool isSystem)
        {
            // The argument is matched first as a type name, then as a displayed caption; the first
            // type whose caption matches is used.
            var entityType = _dataStructService.GetModel().GetEntityType(entityTypeName)
                ?? _dataStructService.GetModel().GetEntityTypes().FirstOrDefault(t => t.GetCaption() == entityTypeName);
            // An unknown name, or a type already in the requested state, is skipped without any
            // log message.
            if (entityType != null && isSystem != entityType.IsSystemOnly())
            {
                SystemOnlyMetaProperty.SetIsSystemOnly(entityType, isSystem);
                // The "не" prefix forms the negative word: false logs "несистемным", true logs
                // "системным". The change is made through the meta property and applies to the
                // current session only.
                Log($"Тип {entityTypeName} сделан {(isSystem ? String.Empty : "не")}системным в текущей сессии.");
            }
        }

        /// <summary>
        /// Удаляет документы объектов, которые отсутствуют в БД,
        /// а также документы объектов, которых нет в модели.
        /// </summary>
        private void ClearUnusedEntities()
        {
            var cleaner = new UnusedObjectsCleaner(this._sqlAdapter, this._dataStructService);
            cleaner.Clean();
        }

        /// <summary>
        /// Шифрует указанную строку для пользователя с именем по умолчанию
        /// </summary>
        private void EncryptString(string value)
        {
            // Logs the value returned by CryptographyUtility.StringEncrypt so that it can be
            // copied from the console.
            var saltedString = CryptographyUtility.StringEncrypt(value);
            Log("Зашифрованная строка: " + saltedString);
        }
        
        /// <summary>
        /// Устанавливает временную директорию
        /// </summary>
        /// <param name="tempDirectory">Путь до директории</param>
        private void SetTempDirectory(string tempDirectory)
        {
            this._tempDirectory = tempDirectory;
            Log("Текущая временная директория: " + this._tempDirectory);
        }

        private void Test()
        {
        }
        #endregion

        #region События

        /// <summary>
        /// Обработка событий
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(LogReceivedEventManager))
            {
                this.LogSourceOnLogReceived((LogEventArgs)e);
                return true;
            }

            // Events from other managers are not handled; returning false reports this to the weak
            // event manager.
            return false;
        }

        /// <summary>
        /// Срабатывает при возникновении события в LogSource
        /// </summary>
        private void LogSourceOnLogReceived(LogEventArgs e)
        {
            // Goes through PrintMessage with its default parameters, so every received log line
            // gets a timestamp and the user name.
            this.PrintMessage(e.LogMessage, e.LogLevel);
        }

        private void Log(string message)
        {
            _logger.Info(message);
        }

        #endregion
    }
}
