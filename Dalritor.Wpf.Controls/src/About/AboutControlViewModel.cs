/*
 * Supplies the data and actions bound by the About dialog. The constructor computes every
 * displayed value once: application and ClickOnce versions, build date, database version, and
 * company site and support email with their visibility flags. It also wires up commands that open
 * the site, open a mail client, show release notes, and copy system details to the clipboard.
 * Displayed values are fixed after construction. Only the clipboard copy queries the database
 * connection and the current user again when it runs.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using NLog;
using Dalritor.Core;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Logging;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.ReleaseNotes;
using System.Windows.Input;

namespace Dalritor.Wpf.Controls.About
{
    public class AboutControlViewModel
    {
        private readonly IDalritorVersionService _dalritorVersionService;
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IProductInfoService _productInfoService;
        private readonly IReleaseNotesService _releaseNotesService;
        private readonly IDbConnectionManager _dbConnectionManager;
        private readonly ISysUserRepository _sysUserRepository;

        private readonly RelayCommand _goToSiteCommand;
        private readonly RelayCommand _sendSupportEmailCommand;

        private readonly ILogger _logger;

        public string ClickOnceVersion { get; }

        public string Version { get; }

        public string BuildDate { get; }

        public string DbVersion { get; }

        public string CompanyUrl { get; }

        public bool CompanyUrlIsVisible { get; }

        public string SupportEmail { get; }

        public bool SupportEmailIsVisible { get; }  

        public ICommand GoToSiteCommand { get { return _goToSiteCommand; } }

        public ICommand SendSupportEmailCommand {  get { return _sendSupportEmailCommand; } }

        public ICommand ShowReleaseNotesCommand { get; }

        public bool ReleaseNotesVisible { get; } = true;
        
        
        /// <summary>
        /// All text properties are computed here and never change, so the dialog shows a snapshot
        /// taken when the view model is created.
        /// </summary>
        public AboutControlViewModel(
            IDalritorVersionService dalritorVersionService, 
            IUIApplicationService uiApplicationService, 
            IProductInfoService productInfoService,
            IReleaseNotesService releaseNotesService, 
            IDbConnectionManager dbConnectionManager, 
            ISysUserRepository sysUserRepository,
            ITypedLogger<AboutControlViewModel> logger)
        {
            _dalritorVersionService = dalritorVersionService;
            _uiApplicationService = uiApplicationService;
            _productInfoService = productInfoService;
            _releaseNotesService = releaseNotesService;
            _dbConnectionManager = dbConnectionManager;
            _sysUserRepository = sysUserRepository;

            _goToSiteCommand = new RelayCommand(this.DoGoToSite);
            _sendSupportEmailCommand = new RelayCommand(DoSendSupportEmail);

            _logger = logger.Instance;

            Version version = dalritorVersionService.ApplicationVersion;
            Version = version.ToString(4);
            // When there is no ClickOnce version, the null-conditional yields null and the fixed
            // fallback text is shown instead.
            ClickOnceVersion = dalritorVersionService.ClickOnceVersion?.ToString(4) ?? "не обновляется";
            BuildDate = dalritorVersionService.ModulesOldestBuildDate.ToShortDateString();
            Version dbVersion = dalritorVersionService.GetStorageVersion();
            DbVersion = dbVersion.Major == 0 ? Common.Resource.Properties.Resources.EntityCollectionProvider_EmptyData : dbVersion.ToString(2);
            // Each visibility flag is true only for a non-empty value, and a hidden field is set
            // to an empty string so the bound text carries nothing stale.
            CompanyUrlIsVisible = productInfoService.CompanyUrl.Length > 0;
            CompanyUrl = CompanyUrlIsVisible ? productInfoService.CompanyUrl : string.Empty;
            SupportEmailIsVisible = productInfoService.CompanyEMail.Length > 0;
            SupportEmail = SupportEmailIsVisible ? productInfoService.CompanyEMail : string.Empty;
            ShowReleaseNotesCommand = new RelayCommand(DoShowReleaseNotes);
            CopySystemInfoCommand = new RelayCommand(DoCopySystemInfo);
        }

        private void DoShowReleaseNotes()
        {
            _releaseNotesService.ShowReleaseNotes();
        }

        /// <summary>
        /// Hands the site address straight to `Process.Start`, which opens it with the system's
        /// associated handler.
        /// </summary>
        private void DoGoToSite()
        {
            Process.Start(CompanyUrl);
        }

        private void DoSendSupportEmail()
        {
            try
            {
                // Adds the "mailto:" scheme only when it is missing, so a bare address becomes
                // "mailto:" plus the address, and a value that already starts with it is passed
                // through unchanged.
                Process.Start((SupportEmail.StartsWith("mailto:")) ? SupportEmail : ("mailto:" + SupportEmail));
            }
            catch (Exception ex)
            {
                // The user sees both resource messages, the start failure and the hint to check
                // the mail client; the log keeps the start-failure text plus the exception's own
                // message.
                _uiApplicationService.ShowError(string.Format("{0} {1}", 
                    Common.Resource.Properties.Resources.About_MailClientStartErrorMessage, Common.Resource.Properties.Resources.About_MailClientCheckMessage));
                _logger.Error(string.Format("{0} {1}", Common.Resource.Properties.Resources.About_MailClientStartErrorMessage, ex.Message));
            }
        }

        public Bitmap StartupLogoImage => _productInfoService.StartupLogoImage;

        public ICommand CopySystemInfoCommand { get; private set; }

        /// <summary>
        /// Builds three newline-separated lines: server and database with the full storage version,
        /// the application build, and the current user's name. It reads all three at call time
        /// rather than from the cached properties.
        /// </summary>
        public void DoCopySystemInfo()
        {
            var str = new StringBuilder();
            // The doubled backslash in the format string writes one literal backslash between the
            // data source and the database name.
            str.AppendFormat("База: {0}\\{1} (версия {2})\n", _dbConnectionManager.Connection.DataSource, _dbConnectionManager.Connection.Database, _dalritorVersionService.GetStorageVersion());
            str.AppendFormat("Сборка: {0}\n", _dalritorVersionService.ApplicationVersion);
            str.AppendFormat("Пользователь: {0}\n", _sysUserRepository.GetCurrentUser().UserName);

            // Uses the Windows Forms clipboard with the Unicode format so the non-ASCII labels are
            // copied intact.
            Clipboard.SetText(str.ToString(), TextDataFormat.UnicodeText);
        }
    }
}
