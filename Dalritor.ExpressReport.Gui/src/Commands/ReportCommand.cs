/*
 * Opens a modal window for either generating a report for the current object or previewing an
 * already generated report, then passes the choice to IReportUIGenerator. Execute reads the loaded
 * entity and drops it if it is marked new. It then binds a fresh ReportGenerationViewModel to a
 * ReportGenerationWindow and shows it as a dialog. On a confirmed result it generates from the
 * selected report view, or else previews the selected generated report's file. The stored services
 * are used only to build the view model and to call the generator.
 */
using Dalritor.Core.Common;
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Security;
using Dalritor.ExpressReport.Gui.Wpf;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;

namespace Dalritor.ExpressReport.Gui.Commands
{
    /// <summary>
    /// Команда для запуска мастера на генерацию отчета
    /// </summary>
    [SecurityCommand("generate_report", "ExpressReportGuiModule", DescriptionResourceName = "Modules_CreateDocumentFromTemplate")]
    public class ReportCommand : SecurableCommandWithoutUI
    {
        private readonly IReportManager _reportManager; 
        private readonly IDataStructService _dataStructService;
        private readonly ICurrentDataService _currentDataService;
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IReportUIGenerator _reportWizardFormFactory;
        private readonly ISysUserRepository _sysUserRepository;
        private readonly IReportFileService _reportFileService;

        public ReportCommand(
            ISecurityService securityService,
            IReportManager reportManager, 
            IDataStructService dataStructService, 
            ICurrentDataService currentDataService, 
            IUIApplicationService uiApplicationService, 
            IReportUIGenerator reportWizardFormFactory, 
            IReportFileService reportFileService,
            ISysUserRepository sysUserRepository) : base(securityService)
        {
            _reportManager = reportManager;
            _dataStructService = dataStructService;
            _currentDataService = currentDataService;
            _uiApplicationService = uiApplicationService;
            _reportWizardFormFactory = reportWizardFormFactory;
            _reportFileService = reportFileService;
            _sysUserRepository = sysUserRepository;
        }

        public override void Execute()
        {
            // Uses GetLoadedEntity, not the GetOnlyOneLoadedEntity call that the command provider
            // checks for enablement.
            var entity = _currentDataService.GetCurrentData()?.GetLoadedEntity();

            // With no entity, entity?.IsNew is null rather than true, so entity simply stays null.
            if (entity?.IsNew == true)
            {
                entity = null;
            }
            
            // A new view model is built for each run, so no selection carries over between
            // dialogs, and Object may be null.
            var viewModel = new ReportGenerationViewModel(_reportManager, _dataStructService, _reportFileService, _sysUserRepository) { Object = entity };
            var view = new ReportGenerationWindow { DataContext = viewModel };
            
            // ShowWpfDialog returns a nullable bool, and both false and null cancel the command.
            if (_uiApplicationService.ShowWpfDialog(view) != true)
                return;

            if (viewModel.SelectedReport != null)
            {
                // Passes viewModel.Object rather than the local entity, so the object left in the
                // dialog is the one used. Parameters are asked for and the recent action is
                // logged.
                _reportWizardFormFactory.GenerateReportWin(viewModel.Object, viewModel.SelectedReport, true, true);
            }
            else
            {
                // Reached when no report view was chosen, so the dialog's generated-report
                // selection supplies the stored file to preview.
                _reportWizardFormFactory.PreviewGeneratedReport(viewModel.SelectedGeneratedReport.Report);
            }
        }
    }
}
