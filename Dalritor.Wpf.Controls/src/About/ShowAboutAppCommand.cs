/*
 * Defines the About command: running its RelayCommand builds a new AboutControlViewModel from the
 * injected services and sets it as the DataContext of a new AboutControl. It then shows that
 * control through IUIApplicationService.ShowWpfDialog. securityService.IsAuthenticated is handed
 * to the RelayCommand alongside that action and is not given to the view model.
 */
using Dalritor.Core;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Logging;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.ReleaseNotes;
using ISysUserRepository = Dalritor.Core.DataStruct.StandardEntities.Repository.ISysUserRepository;

namespace Dalritor.Wpf.Controls.About
{
	public class ShowAboutAppCommand : AppCommandBase
	{
		/// <summary>
		/// The base constructor receives string.Empty plus the command description; the other
		/// dependencies are captured by the lambda below.
		/// </summary>
		public ShowAboutAppCommand(
			IDalritorVersionService dalritorVersionService,
			IUIApplicationService uiApplicationService,
			ISecurityService securityService,
			IProductInfoService productInfoService,
			IReleaseNotesService releaseNotesService,
			CommandDescription commandDescription,
			IDbConnectionManager dbConnectionManager,
			ISysUserRepository sysUserRepository,
			ITypedLogger<AboutControlViewModel> aboutVmLogger)
			: base(string.Empty, commandDescription)
		{
			// A fresh view model and control are created on every run, so no state from an earlier
			// About dialog carries over.
			Command = new RelayCommand(() =>
				{
					AboutControlViewModel vm = new AboutControlViewModel(
						dalritorVersionService,
						uiApplicationService,
						productInfoService,
						releaseNotesService,
						dbConnectionManager,
						sysUserRepository,
						aboutVmLogger);
					AboutControl control = new AboutControl { DataContext = vm };
					// ShowWpfDialog is declared to take a Window and return bool?; that result is
					// ignored here.
					uiApplicationService.ShowWpfDialog(control);
				},
				securityService.IsAuthenticated);
		}

		/// <summary>
		/// Get-only override, assigned once in the constructor.
		/// </summary>
		public override RelayCommand Command { get; }
	}
}
