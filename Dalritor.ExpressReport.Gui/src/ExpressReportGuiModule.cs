/*
 * Connects report UI features to the module system. The constructor subscribes to the report
 * manager's visibility event, so a change in report visibility makes the UI service refresh the
 * commands filed under this module's name; this can happen even before Initialize runs. Initialize
 * registers a callback with the recent-action service, so picking a logged report action later
 * regenerates that report's window.
 */
using Dalritor.Core.Module;
using Dalritor.Core.Security;
using Dalritor.ExpressReport.Gui.RecentActions;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Module;

namespace Dalritor.ExpressReport.Gui
{
    /// <summary>
    /// Модуль визуальных элементов отчетов
    /// </summary>
    public class ExpressReportGuiModule : UiSecurableModule
    {
        public IReportManager ReportManager { get; }
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IReportGenerateRecentActionService _reportGenerateRecentActionService;
        private readonly IReportUIGenerator _reportUIGenerator;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="securityService">Сервис безопасности</param>
        /// <param name="reportManager">Менеджер отчетов</param>
        /// <param name="uiApplicationService">Сервис пользовательского интерфейса</param>
        /// <param name="reportGenerateRecentActionService">Сервис последников для генерации отчетов</param>
        /// <param name="reportUIGenerator">Генератор UI для отчетов</param>
        public ExpressReportGuiModule(ISecurityService securityService, IReportManager reportManager,
            IUIApplicationService uiApplicationService, IReportGenerateRecentActionService reportGenerateRecentActionService,
            IReportUIGenerator reportUIGenerator)
                : base(securityService)
        {
            _uiApplicationService = uiApplicationService;
            _reportGenerateRecentActionService = reportGenerateRecentActionService;
            _reportUIGenerator = reportUIGenerator;
            ReportManager = reportManager;
            ReportManager.ReportVisibilityChanged += ReportManagerOnReportVisibilityChanged;
        }

        /// <summary>
        /// Информация о модуле
        /// </summary>
        public override IModuleInfo ModuleInfo
        {
            // A new ModuleInfo is built on every read. Its name string is also the key handed to
            // RefreshModuleCommands, so renaming it changes which commands get refreshed.
            get { return new ModuleInfo("ExpressReportGuiModule", "Модуль визуальных элементов отчетов"); }
        }

        private void ReportManagerOnReportVisibilityChanged()
        {
            _uiApplicationService.RefreshModuleCommands(ModuleInfo.Name);
        }

        /// <summary>
        /// Инициализировать модуль
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // The callback gets back the entity and report view that GenerateReportWin logged. It
            // always asks for parameters, and because logRecentAction keeps its default of true,
            // each replay records a fresh recent action.
            _reportGenerateRecentActionService.RegisterActionType(args =>
            {
                _reportUIGenerator.GenerateReportWin(args.Entity, args.ReportView, true);
            });
        }
    }
}
