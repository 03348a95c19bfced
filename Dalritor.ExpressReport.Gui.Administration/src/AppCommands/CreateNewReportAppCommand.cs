/*
 * Builds an application command that opens the report wizard to create a new report and, when the
 * wizard returns one, adds it to the report list control. The command can run only while the user
 * is authenticated, may create in the reports editor and may read reports.
 */
using System.Windows;
using Dalritor.Core.Security;
using Dalritor.ExpressReport.Gui.Administration.Properties;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Controls;

namespace Dalritor.ExpressReport.Gui.Administration.AppCommands
{
    public class CreateNewReportAppCommand : AppCommandBase
    {
        #region Methods

        public CreateNewReportAppCommand(
            ISecurityService securityService,
            IUIApplicationService uiApplicationService,
            IReportWizardFormFactory reportWizardFormFactory,
            Dalritor.Core.DataStruct.EF.CommandDescription commandDescription) : base("ExpressReportGuiModule", commandDescription)
        {
            Command = new RelayCommand(
                () =>
                {
                    var result = reportWizardFormFactory.CreateReport(null);
                    // A null result means the wizard produced no report, so nothing is added to
                    // the list.
                    if (result == null)
                    {
                        return;
                    }

                    // If the control named "ExpressReports" is not a ReportListControl, or its
                    // ViewModel is null, the new report is not added to any list.
                    if (uiApplicationService.GetWpfControl("ExpressReports") is ReportListControl reportListControl)
                    {
                        reportListControl.ViewModel?.AddOrUpdateItem(result);
                    }

                },
                () =>
                    securityService.IsAuthenticated() &&
                    securityService.IsSecurityAllowed(SecurityObject.ReportsEditorSO, SecurityRightTypes.Create, false) &&
                    securityService.IsSecurityAllowed(SecurityObject.ReportsSO, SecurityRightTypes.Read, false)
                );
        }

        public override RelayCommand Command { get; }

        #endregion
    }
}
