/*
 * View model behind the login dialog. The constructor turns the product's startup logo into a WPF
 * image, takes the server and database names from the configured connection string and prefills
 * the last user name. ShowDialog binds a LoginForm window to this instance and reports
 * DialogResult once the window closes. Validate checks the entered fields, then tries a real
 * database connection, and returns either a message to show or null.
 */
using System;
using System.IO;
using System.Drawing.Imaging;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Dalritor.Core;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.Configuration;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.Dialogs.Login
{
    public class LoginFormViewModel : ViewModelBase, IAuthenticationForm
    {
        private readonly IConfigurationService _configurationService;
        private readonly IProductInfoService _productInfoService;

        public LoginFormViewModel(IConfigurationService configurationService, IDbConnectionManager dbConnectionManager, IProductInfoService productInfoService)
        {
            _configurationService = configurationService;
            _productInfoService = productInfoService;

            using (var stream = new MemoryStream())
            {
                // The logo is a System.Drawing image, so it is written as PNG into memory and read
                // back as a BitmapImage.
                productInfoService.StartupLogoImage.Save(stream, ImageFormat.Png);
                // Saving leaves the stream at its end; without rewinding, the bitmap would find no
                // data to read.
                stream.Position = 0;
                var memoryimage = new BitmapImage();
                memoryimage.BeginInit();
                // OnLoad makes EndInit read the whole stream at once, so the image stays usable
                // after the using block disposes the stream.
                memoryimage.CacheOption = BitmapCacheOption.OnLoad;
                memoryimage.StreamSource = stream;
                memoryimage.EndInit();

                LogoImageSource = memoryimage;
            }

            // Server and database names are parsed from the configured connection string rather
            // than entered by the user.
            var connectionStringBuilder =
                dbConnectionManager.GetConnectionStringBuilder(configurationService.ConnectionString);
            var connectionInfo = dbConnectionManager.GetConnectionInfo(connectionStringBuilder);
            Init(connectionInfo.DataSourceName, connectionInfo.DatabaseName);
            if (!string.IsNullOrEmpty(configurationService.LastUserName))
            {
                UserName = configurationService.LastUserName;
                
            }
        }

        public ImageSource LogoImageSource { get; }

        public string AppName => _productInfoService.ProductDescription;

        private string _userName;
        public string UserName
        {
            get => _userName;
            set => SetPropertyValue(ref _userName, value, nameof(UserName));
        }

        private string _password;

        public string Password
        {
            get => _password;
            set => SetPropertyValue(ref _password, value, nameof(Password));
        }

        public DalritorDialogResult ShowDialog()
        {
            var form = new LoginForm { DataContext = this };
            form.ShowDialog();
            // Returns whatever DialogResult holds after the modal window closes; this method never
            // sets it.
            return DialogResult;
        }

        public void SelectPasswordField()
        {
        }

        private string _serverName;
        public string ServerName
        {
            get => _serverName;
            set => SetPropertyValue(ref _serverName, value, nameof(ServerName));
        }

        private string _databaseName;
        public string DatabaseName
        {
            get => _databaseName;
            set => SetPropertyValue(ref _databaseName, value, nameof(DatabaseName));
        }

        public DalritorDialogResult DialogResult { get; set; }

        public void Init(string serverName, string databaseName)
        {
            ServerName = serverName;
            DatabaseName = databaseName;
        }

        /// <summary>
        /// Returns null when login may go ahead, otherwise the first problem found, checked in this
        /// order: user name, password, server or database name, then connectivity.
        /// </summary>
        public string Validate()
        {
            if (string.IsNullOrEmpty(UserName)) return Properties.Resources.LoginForm_EmptyUserName;
            if (string.IsNullOrEmpty(Password)) return Properties.Resources.LoginForm_EmptyPassword;
            if (string.IsNullOrEmpty(ServerName) || string.IsNullOrEmpty(DatabaseName)) return Properties.Resources.LoginForm_EmptyDatabase;
            try
            {
                // The connection uses the configured connection string as it stands and is closed
                // again at once; only whether it opens matters.
                using (var con = new System.Data.SqlClient.SqlConnection(_configurationService.ConnectionString))
                    con.Open();
            }
            catch (Exception e)
            {
                // A failure becomes the generic invalid-connection text followed by the exception
                // message passed through the translation helper.
                return Dalritor.Common.Resource.Properties.Resources.InvalidConnectionData + " " + Configuration.ConfigurationTranslateHelper.TranslateMessage(e.Message);
            }

            return null;
        }
    }
}
