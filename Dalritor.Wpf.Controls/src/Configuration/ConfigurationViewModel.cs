/*
 * View model of the settings dialog. It exposes the configuration service to a property grid,
 * edits the database connection as separate fields, and offers saved connections and UI cultures
 * to pick from. The constructor and ShowDialog both load the connection fields from the configured
 * connection string, then recompute the login-dependent flags. ShowDialog also reapplies the theme
 * on configuration changes while ConfigurationForm is open. Saving validates the fields and opens
 * a test connection. If nobody is logged in, it writes the connection string, then switches the
 * culture or warns, and persists the settings. Cancel reloads the settings instead.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Threading;
using Resource = Dalritor.Common.Resource;
using Dalritor.Core;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Common.UI;
using Dalritor.Core.Components;
using Dalritor.Core.Configuration;
using Dalritor.Core.Cryptography;
using Dalritor.Core.Sql;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Data;
using Dalritor.Wpf.Controls.Helpers;
using Dalritor.Core.Security;
using Dalritor.Core.Common;

namespace Dalritor.Wpf.Controls.Configuration
{
    public class ConfigurationViewModel : ViewModelBase, IConfigurationForm
    {
        private readonly ISecurityService _securityService;
        private readonly IDbConnectionManager _dbConnectionManager;

        public ConfigurationViewModel(IConfigurationService configurationService, ISecurityService securityService,
            IDbConnectionManager dbConnectionManager)
        {
            _securityService = securityService;
            _dbConnectionManager = dbConnectionManager;

            Settings = configurationService;
            SetConnection();
            SettingsObject = Settings;
            // SettingsObject has a plain auto-property setter, so its change is announced by hand.
            OnPropertyChanged(nameof(SettingsObject));
            IsLoggedIn = securityService.IsAuthenticated();
            // The connection can be edited only before login and only when the configuration does
            // not predefine it. IsSqlSecurityEnabled builds on this flag.
            IsConnectionEditorEnabled = !IsLoggedIn && !configurationService.IsConnectionSettingsPredefined;
            IsShownInTaskBar = !IsLoggedIn;
            UiCultureItemsSource = new ObservableCollection<GenericItemInfo<CultureInfo>>(CultureInfoHelper.GetCultureInfos().Select(culture =>
                new GenericItemInfo<CultureInfo> {
                    Name = char.ToUpper(culture.NativeName[0]) + culture.NativeName.Substring(1),
                    Value = culture
                }));
        }
        public bool IsLoggedIn { get; private set; }
        public bool IsConnectionEditorEnabled { get; private set; }
        public bool IsShownInTaskBar { get; private set; }
        /// <summary>
        /// Becomes true after a successful Apply, and ShowDialog resets it each time the dialog
        /// opens.
        /// </summary>
        public bool HasApplied { get; private set; }
        /// <summary>
        /// Returns true only when the window's result is true, which means OK saved successfully.
        /// The ConfigurationChanged handler stays attached only while the dialog is shown.
        /// </summary>
        public bool ShowDialog()
        {
            HasApplied = false;
            Settings.ConfigurationChanged += ConfigServiceOnConfigurationChanged;
            SetConnection();
            SettingsObject = Settings;
            OnPropertyChanged(nameof(SettingsObject));
            IsLoggedIn = _securityService.IsAuthenticated();
            IsConnectionEditorEnabled = !IsLoggedIn && !Settings.IsConnectionSettingsPredefined;
            IsShownInTaskBar = !IsLoggedIn;
            var form = new ConfigurationForm { DataContext = this };
            // When UiService is set it hosts the dialog; otherwise the form is shown as a plain
            // modal WPF window.
            var result = UiService != null ? UiService.ShowWpfDialog(form) : form.ShowDialog();
            Settings.ConfigurationChanged -= ConfigServiceOnConfigurationChanged;
            return result == true;
        }

        private void ConfigServiceOnConfigurationChanged(object sender, EventArgs args)
        {
            // Reapplies the DevExpress theme whenever the configuration reports a change during
            // the dialog, so a style change is visible at once.
            DevExpressThemeHelper.SetTheme(Settings.DevexpressControlsStyle);
        }

        public IUIApplicationService UiService { get; set; }

        public IConfigurationService Settings { get; }
        /// <summary>
        /// Holds the same instance as Settings, but kept as its own property so ApplyCulture can
        /// set it to null and back, which makes a bound grid rebuild.
        /// </summary>
        public IConfigurationService SettingsObject { get; set; }

        /// <summary>
        /// The order of steps matters. Validation, including a live test connection, must pass
        /// before anything is written. The connection is changed only while nobody is logged in.
        /// The culture is switched at once only before login and otherwise the user is warned.
        /// Last, the settings are saved and the theme is applied.
        /// </summary>
        public bool DoSave()
        {
            string message;
            if (!Validate(out message))
            {

                // Errors go through UiService when one is set, and otherwise through a WPF
                // MessageBox.
                if (UiService != null)
                {
                    UiService.ShowError(message);
                }
                else
                {
                    System.Windows.MessageBox.Show(message, Properties.Resources.LoginForm_ValidationErrorCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }

                return false;
            }
            if (!IsLoggedIn)
            {
                var connection = GetConnection();
                Settings.SetCurrentConnectionString(connection);
                _dbConnectionManager.SetConnectionString(connection);
                //необходимо сбросить соединение у менеджера аутентификации, чтобы изменения применились
                (_securityService.AuthenticationManager as ISecurityManager)?.ResetDbConnection();
            }
            // Cultures are compared by name, for example "en-US" against "ru-RU".
            if (Thread.CurrentThread.CurrentUICulture.Name != Settings.UICulture.Name)
            {
                if (!IsLoggedIn)
                {
                    // Setting both the default culture for new threads and the current thread's
                    // culture makes resource lookups made afterwards, including the Text
                    // properties, use the new language.
                    CultureInfo.DefaultThreadCurrentUICulture = Settings.UICulture;
                    Thread.CurrentThread.CurrentUICulture = Settings.UICulture;
                    ApplyCulture();
                }
                else
                {
                    ShowLanguageWarning();
                }
            }

            Settings.Save(true);
            DevExpressThemeHelper.SetTheme(Settings.DevexpressControlsStyle);

            return true;
        }

        /// <summary>
        /// Discards unsaved edits by reloading from the configuration. The connection is reloaded
        /// only before login, which is the only case in which DoSave writes it.
        /// </summary>
        public void DoCancel()
        {
            if (!IsLoggedIn)
            {
                Settings.ReloadConnection();
            }
            Settings.Reload(false);
        }

        /// <summary>
        /// Runs the full save, including validation and the test connection, and sets HasApplied
        /// only when it succeeds.
        /// </summary>
        public void DoApply()
        {
            if (!DoSave())
            {
                return;
            }
            HasApplied = true;
        }

        private string _serverName;
        public string ServerName
        {
            get { return _serverName; }
            set { this.SetPropertyValue(ref _serverName, value, nameof(ServerName)); }
        }

        private string _databaseName;
        public string DatabaseName
        {
            get { return _databaseName; }
            set { this.SetPropertyValue(ref _databaseName, value, nameof(DatabaseName)); }
        }

        private string _login;
        public string Login
        {
            get { return _login; }
            set { this.SetPropertyValue(ref _login, value, nameof(Login)); }
        }

        /// <summary>
        /// The plain password is kept only in encrypted form in PasswordEncrypted: the setter
        /// encrypts and the getter decrypts. When decryption throws FormatException, the getter
        /// returns an empty string.
        /// </summary>
        private string Password
        {
            get
            {
                var password = string.Empty;
                try
                {
                    password = CryptographyUtility.StringDecrypt(PasswordEncrypted);
                }
                catch (FormatException) { }
                return password;
            }
            set { PasswordEncrypted = CryptographyUtility.StringEncrypt(value); }
        }

        private string _passwordEncrypted;
        public string PasswordEncrypted
        {
            get { return _passwordEncrypted; }
            set { this.SetPropertyValue(ref _passwordEncrypted, value, nameof(PasswordEncrypted)); }
        }

        private int _timeOut;
        public int TimeOut
        {
            get { return _timeOut; }
            set { this.SetPropertyValue(ref _timeOut, value, nameof(TimeOut)); }
        }

        private int _authenticationMode;
        public int AuthenticationMode
        {
            get { return _authenticationMode; }
            // A change here also notifies IsSqlSecurity and IsSqlSecurityEnabled, since both are
            // computed from this value.
            set { this.SetPropertyValue(ref _authenticationMode, value, nameof(AuthenticationMode), nameof(IsSqlSecurity), nameof(IsSqlSecurityEnabled)); }
        }

        public bool IsSqlSecurity
        {
            // Mode 1 maps to a SQL Server login (IntegratedSecurity false), and any other value,
            // including 0, maps to integrated Windows security.
            get { return (AuthenticationMode == 1); }
            set { AuthenticationMode = value ? 1 : 0; }
        }

        public bool IsSqlSecurityEnabled
        {
            get
            {
                return IsConnectionEditorEnabled && IsSqlSecurity;
            }
        }

        public ObservableList<SavedConnection> SavedConnections { get; } = new ObservableList<SavedConnection>();

        /// <summary>
        /// Wraps one stored connection string parsed with SqlConnectionStringBuilder, and ToString
        /// supplies the text shown in the history list.
        /// </summary>
        public class SavedConnection
        {
            public SavedConnection(string connection)
            {
                ConStringBuilder = new SqlConnectionStringBuilder(connection);
            }

            public SqlConnectionStringBuilder ConStringBuilder { get; }

            public override string ToString()
            {
                // For example, Data Source=srv and Initial Catalog=db with integrated security
                // give "srv : db : Windows". With a SQL login for user1 they give "srv : db : SQL
                // Server : user1".
                return ConStringBuilder.DataSource + " : " + ConStringBuilder.InitialCatalog + " : " + (ConStringBuilder.IntegratedSecurity ? "Windows" : "SQL Server") + (ConStringBuilder.IntegratedSecurity ? string.Empty : " : " + ConStringBuilder.UserID);
            }
        }

        private SavedConnection _selectedSavedConnection;
        public SavedConnection SelectedSavedConnection
        {
            get { return _selectedSavedConnection; }
            set
            {
                // Picking a saved connection copies all its parts into the editable fields, and
                // the password goes through the encrypting setter. Null clears only the selection
                // and leaves the fields as they are.
                if (value != null)
                {
                    ServerName = value.ConStringBuilder.DataSource;
                    DatabaseName = value.ConStringBuilder.InitialCatalog;
                    Login = value.ConStringBuilder.UserID;
                    Password = value.ConStringBuilder.Password;
                    IsSqlSecurity = !value.ConStringBuilder.IntegratedSecurity;
                    TimeOut = value.ConStringBuilder.ConnectTimeout;
                }
                this.SetPropertyValue(ref _selectedSavedConnection, value, nameof(SelectedSavedConnection));
            }
        }

        /// <summary>
        /// Parses the configured connection string with the manager's builder to fill the fields.
        /// It refills SavedConnections between BeginUpdate and EndUpdate, and the finally block
        /// ends the update even if a stored string fails to parse.
        /// </summary>
        private void SetConnection()
        {
            // The cast requires the manager's builder to be a SqlConnectionStringBuilder. Its
            // ConnectionString is replaced with the configured one.
            var conString = (SqlConnectionStringBuilder)_dbConnectionManager.ConnectionStringBuilder;
            conString.ConnectionString = Settings.ConnectionString;
            var conInfo = _dbConnectionManager.GetConnectionInfo(conString);

            SavedConnections.BeginUpdate();
            try
            {
                SavedConnections.Clear();
                // Reverse puts the last stored string first, and Distinct drops exact duplicates
                // while keeping the first occurrence. For example, [A, B, C, B] becomes [B, C, B,
                // A] and then [B, C, A].
                foreach (var savedConString in Settings.AvailableConnections.Reverse().Distinct())
                {
                    SavedConnections.Add(new SavedConnection(savedConString));
                }
                if (SavedConnections.Count > 0)
                {
                    // Selecting the first entry fills the fields through the setter. The
                    // assignments after the loop then overwrite those fields with the current
                    // connection, so the fields show the active connection while the list shows
                    // the first saved one.
                    SelectedSavedConnection = SavedConnections[0];
                }
                else
                {
                    SelectedSavedConnection = null;
                }
            }
            finally
            {
                SavedConnections.EndUpdate();
            }

            ServerName = conInfo.DataSourceName;
            DatabaseName = conInfo.DatabaseName;
            Login = conInfo.Login;
            Password = conInfo.Password;
            IsSqlSecurity = !conInfo.IntegratedSecurity;
            TimeOut = conInfo.Timeout;
        }

        /// <summary>
        /// Builds a connection string from the current field values, the opposite direction of
        /// SetConnection.
        /// </summary>
        private string GetConnection()
        {
            var connString = new SqlConnectionStringBuilder
            {
                DataSource = ServerName,
                InitialCatalog = DatabaseName,
                UserID = Login,
                Password = Password,
                IntegratedSecurity = !IsSqlSecurity,
                ConnectTimeout = TimeOut
            };
            return connString.ConnectionString;
        }

        /// <summary>
        /// Checks the login and password when SQL authentication is used, then the server and
        /// database, and finally opens a test connection. The first failure sets message and
        /// returns false, and message stays null on success.
        /// </summary>
        public bool Validate(out string message)
        {
            message = null;

            if (IsSqlSecurity)
            {
                if (string.IsNullOrEmpty(Login))
                {
                    message = Properties.Resources.LoginForm_EmptyUserName;
                    return false;
                }

                // Password also comes back empty when the stored encrypted text cannot be
                // decrypted, so the message covers both an empty and an invalid-format password.
                if (string.IsNullOrEmpty(Password))
                {
                    message =
                        Properties.Resources.LoginForm_EmptyPassword + " или " +
                        Properties.Resources.LoginForm_InvalidFormatPassword;
                    return false;
                }
            }

            if (string.IsNullOrEmpty(ServerName) || string.IsNullOrEmpty(DatabaseName))
            {
                message = Properties.Resources.ConfigurationForm_EmptyDatabaseOrServer;
                return false;
            }

            var connection = GetConnection();
            if (!TryConnection(connection, out message))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Opens a real SqlConnection and disposes it at once, so on an unreachable server the call
        /// can wait up to about TimeOut seconds.
        /// </summary>
        private bool TryConnection(string connectionString, out string message)
        {
            message = null;
            try
            {
                if (string.IsNullOrEmpty(DatabaseName))
                {
                    throw new ConfigurationFormException(Resource.Properties.Resources.DontSetDatabaseMessage);
                }

                using (var conn = new SqlConnection(connectionString))
                {
                    conn.Open();
                }
            }
            catch (ConfigurationFormException cfe)
            {
                message = cfe.Message;
                return false;
            }
            catch (Exception ex)
            {
                // Any other error, such as a SqlException from Open, is reported with a general
                // prefix followed by the exception text passed through
                // ConfigurationTranslateHelper.
                message = Resource.Properties.Resources.InvalidConnectionData + " " + ConfigurationTranslateHelper.TranslateMessage(ex.Message);
                return false;
            }
            return true;
        }

        public ObservableCollection<GenericItemInfo<CultureInfo>> UiCultureItemsSource { get; }

        /// <summary>
        /// Used when the language changes after login, in which case the running UI keeps its
        /// current culture.
        /// </summary>
        private void ShowLanguageWarning()
        {
            if (UiService != null)
            {
                UiService.ShowMessageDialog(Properties.Resources.ConfigurationForm_LanguageChangingNeedRestart, TitleText, ButtonsType.Ok, IconType.Information);
            }
            else
            {
                System.Windows.MessageBox.Show(Properties.Resources.ConfigurationForm_LanguageChangingNeedRestart, TitleText, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
            }
        }

        #region Localized

        public string TitleText => Properties.Resources.ConfigurationForm_Settings;
        public string ConnectionText => Properties.Resources.ConfigurationForm_DatabaseConnection;
        public string ConnectionHistoryText => Properties.Resources.ConfigurationForm_ConnectionHistory;
        public string ServerNameText => Properties.Resources.ConfigurationForm_Server;
        public string DatabaseText => Properties.Resources.ConfigurationForm_Database;
        public string AuthenticationText => Properties.Resources.ConfigurationForm_Authentication;
        public string LoginText => Properties.Resources.ConfigurationForm_Login;
        public string PasswordText => Properties.Resources.ConfigurationForm_Password;
        public string TimeoutText => Properties.Resources.ConfigurationForm_Timeout;
        public string SettingsText => Properties.Resources.ConfigurationForm_Settings;
        public string OkButtonText => Resource.Properties.Resources.BaseActions_OkCommandText;
        public string CancelButtonText => Resource.Properties.Resources.BaseActions_CancelCommandText;
        public string ApplyButtonText => Resource.Properties.Resources.BaseActions_ApplyCommandText;

        /// <summary>
        /// Raises PropertyChanged again for each localized caption so bindings read the resource
        /// strings in the new culture. SettingsObject is set to null and back so the property grid
        /// drops and rebuilds its rows. On each of the two announcements, the form's handler resets
        /// the grid language.
        /// </summary>
        private void ApplyCulture()
        {
            OnPropertyChanged(nameof(TitleText));
            OnPropertyChanged(nameof(ConnectionText));
            OnPropertyChanged(nameof(ConnectionHistoryText));
            OnPropertyChanged(nameof(ServerNameText));
            OnPropertyChanged(nameof(DatabaseText));
            OnPropertyChanged(nameof(AuthenticationText));
            OnPropertyChanged(nameof(LoginText));
            OnPropertyChanged(nameof(PasswordText));
            OnPropertyChanged(nameof(TimeoutText));

            SettingsObject = null;
            OnPropertyChanged(nameof(SettingsObject));
            SettingsObject = Settings;
            OnPropertyChanged(nameof(SettingsObject));

            OnPropertyChanged(nameof(SettingsText));
            OnPropertyChanged(nameof(OkButtonText));
            OnPropertyChanged(nameof(CancelButtonText));
            OnPropertyChanged(nameof(ApplyButtonText));
        }
        #endregion
    }
}
