/*
 * Opens or closes an accounting period through one modal dialog, then refreshes the screen the
 * user was on. ClosePeriod2 and OpenPeriod2 follow the same path. Each captures the active control
 * and builds an AccountingPeriodSelectViewModel2 from the injected services, the period and a
 * true/false flag. It shows that view model in AccountingPeriodSelectDialog2, then either logs a
 * user cancel or refreshes. The constructor only stores the seven services, and both methods pass
 * them unchanged to the view model.
 */
using System.Windows;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.LongOperation;
using Dalritor.Core.ModelServices.Interfaces;
using Dalritor.Core.Security;
using Dalritor.ModelServices;
using Dalritor.Toir.Controls.Financials;
using Dalritor.Toir.Entities.Commands;
using Dalritor.Toir.Entities.Controllers.Financials;
using Dalritor.Toir.Entities.Financials;
using Dalritor.Toir.Entities.Log;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;

namespace Dalritor.Toir.Controls.Commands
{
	public class FinancialsCommands :IFinancialsCommands
	{
		private readonly ILogService _logService;

		private readonly IUIApplicationService _uiService;

		private readonly ISecurityService _securityService;

		private readonly IEntityManager _entityManager;

		private readonly IFinancialsController _financialsController2;

		private readonly ILongOperationExecutor _longOperationExecutor;

		private readonly IConfigurationService _configurationService;

		/// <summary>
		/// All dependencies are stored as given with no null checks, so a null one only surfaces
		/// when a command method uses it or hands it to the view model.
		/// </summary>
		public FinancialsCommands(ILogService logService, IUIApplicationService uiApplicationService, ISecurityService securityService, IEntityManager entityManager, IFinancialsController financialsController2, ILongOperationExecutor longOperationExecutor, IConfigurationService configurationService)
{
			_logService = logService;
			_uiService = uiApplicationService;
			_securityService = securityService;
			_entityManager = entityManager;
			_financialsController2 = financialsController2;
			_longOperationExecutor = longOperationExecutor;
			_configurationService = configurationService;
		}

		public void ClosePeriod2(OtchetnijPeriod period)
{
			// Captured before the dialog opens, so the refresh afterwards targets the control that
			// was active when the command ran. If that control is not an IRefreshableControl, cur
			// is null and no refresh happens.
			IRefreshableControl cur = _uiService.GetCurrentActiveControl() as IRefreshableControl;
			// The true argument is the only difference from OpenPeriod2's view model, which
			// receives false.
			AccountingPeriodSelectViewModel2 periodViewModel = new AccountingPeriodSelectViewModel2(_uiService, _logService, _securityService, _entityManager, _financialsController2, period, true, _longOperationExecutor, _configurationService);
			AccountingPeriodSelectDialog2 periodDialog = new AccountingPeriodSelectDialog2
			{
				DataContext = periodViewModel
			};
			bool? dialogResult = _uiService.ShowWpfDialog(periodDialog);
			// Only an explicit false counts as a cancel. A null result, as when the dialog closes
			// without setting a result, falls through to the refresh branch just like true.
			if (dialogResult.GetValueOrDefault() == false && dialogResult.HasValue)
			{
				_logService.AddLogAction(LogAction.Information, ToirLogMessage.GetMessage(ToirLogAction.CloseAccountingPeriod, ToirLogActionStage.UserCancel));
			}
			else if (cur != null)
			{
				// Close refreshes with RefreshFormDb.Yes, while OpenPeriod2 uses
				// RefreshFormDb.No; keep the two distinct when editing either.
				cur.Refresh(true, RefreshFormDb.Yes);
			}
		}

		public void OpenPeriod2(OtchetnijPeriod period)
{
			IRefreshableControl cur = _uiService.GetCurrentActiveControl() as IRefreshableControl;
			AccountingPeriodSelectViewModel2 periodViewModel = new AccountingPeriodSelectViewModel2(_uiService, _logService, _securityService, _entityManager, _financialsController2, period, false, _longOperationExecutor, _configurationService);
			AccountingPeriodSelectDialog2 periodDialog = new AccountingPeriodSelectDialog2
			{
				DataContext = periodViewModel
			};
			bool? dialogResult = _uiService.ShowWpfDialog(periodDialog);
			if (dialogResult.GetValueOrDefault() == false && dialogResult.HasValue)
			{
				_logService.AddLogAction(LogAction.Information, ToirLogMessage.GetMessage(ToirLogAction.OpenAccountingPeriod, ToirLogActionStage.UserCancel));
			}
			else if (cur != null)
			{
				cur.Refresh(true, RefreshFormDb.No);
			}
		}
	}
}
