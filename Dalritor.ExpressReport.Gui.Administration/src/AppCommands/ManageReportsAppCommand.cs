/*
 * Defines the administration command that opens the report template list in a tab, or shows the
 * existing one again. The injected services are not kept in fields; they are captured by the two
 * lambdas of a RelayCommand built in the constructor. They are used only when the command runs and
 * no list control exists yet, to build that control's view model. The can-execute test rechecks
 * authentication and report editor execution rights each time it is queried.
 */
using Dalritor.Core.Dependency;
using Dalritor.Core.LongOperation;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.Grid;

namespace Dalritor.ExpressReport.Gui.Administration.AppCommands
{
    /// <summary>
    /// Команда открытия окна управления шаблонами отчётов
    /// </summary>
    public class ManageReportsAppCommand : AppCommandBase
    {
        #region Constants

        /// <summary>
        /// Имя контрола для регистрации в сервисе управления контролами
        /// </summary>
        public const string CONTROL_NAME = "ExpressReports";

        #endregion

        #region Constructors

        /// <summary>
        /// The owner string given to the base class equals the provider's Owner value, and
        /// commandDescription goes only to the base class.
        /// </summary>
        public ManageReportsAppCommand(
            ISecurityService securityService,
            Core.DataStruct.StandardEntities.Repository.ISysUserRepository sysUserRepository,
            IReportManager reportManager,
            IUIApplicationService uiApplicationServiceControl,
            ILongOperationExecutor longOperationExecutor,
            IWpfContextMenuService wpfContextMenuService,
            Core.DataStruct.EF.CommandDescription commandDescription,
            Core.Common.Interfaces.IConfigurationService configurationService,
            IDalritorDependencyService dalritorDependencyService,
            IReportUIGenerator reportUIGenerator,
            IReportWizardFormFactory reportWizardFormFactory, 
            Core.DataStruct.Services.IDataStructService dataStructService,
            IEntitiesGridFactory entitiesFactory,
            Core.DataStruct.EntityCollections.IEntityRepositoryFactory entityRepositoryFactory,
            Core.Common.Interfaces.IListViewSettingsService listViewSettingsService,
            ICommandsConfigurationService commandsConfigurationService,
            IEntityCommandFactory entityCommandFactory)
            : base("ExpressReportGuiModule", commandDescription)
        {
            Command = new RelayCommand(
                () =>
                    {
                        // The pattern test fails both when nothing is registered under this name
                        // and when the registered control is not a ReportListControl; in either
                        // case a new control with a fresh view model is built. On later runs, a
                        // registered ReportListControl is reused rather than rebuilt.
                        if (uiApplicationServiceControl.GetWpfControl(CONTROL_NAME) is ReportListControl control == false)
                        {
                            control = new ReportListControl
                            {
                                DataContext = new ReportListViewModel(
                                    reportManager,
                                    securityService,
                                    uiApplicationServiceControl,
                                    sysUserRepository,
                                    longOperationExecutor,
                                    wpfContextMenuService,
                                    configurationService,
                                    dalritorDependencyService, 
                                    reportUIGenerator, 
                                    reportWizardFormFactory, 
                                    dataStructService,
                                    entitiesFactory,
                                    entityRepositoryFactory,
                                    listViewSettingsService,
                                    commandsConfigurationService,
                                    entityCommandFactory)
                            };

                            // The new control is shown on a tab under CONTROL_NAME, titled with
                            // the templates resource string and using the base class Icon as it
                            // stands when the command runs.
                            uiApplicationServiceControl.ShowControlOnTab(
                                CONTROL_NAME,
                                control,
                                Properties.Resources.ReportsTemplates,
                                true,
                                Icon,
                                true);
                        }
                        else
                        {
                            // An existing control keeps its current view model and is only shown
                            // again.
                            uiApplicationServiceControl.ShowControl(CONTROL_NAME);
                        }

                        // Activation runs on both paths, so the tab is brought forward whether it
                        // was just created or already existed.
                        uiApplicationServiceControl.ActivateControl(CONTROL_NAME);
                    },
                () =>
                    {
                        // The && short-circuits, so the rights lookup is skipped when the user is
                        // not authenticated.
                        return securityService.IsAuthenticated() &&
                               securityService.IsSecurityAllowed(SecurityObject.ReportsEditorSO, SecurityRightTypes.Execution, false);
                    });

        }

        #endregion

        #region Overrides of AppCommandBase

        /// <summary>
        /// This property is get-only, so the RelayCommand assigned in the constructor is the single
        /// instance returned for the object's lifetime.
        /// </summary>
        public override RelayCommand Command { get; }

        #endregion
    }
}
