/*
 * StructureMap registry. It adds the report command provider alongside other IAppCommandProvider
 * implementations and registers the recent-action service as a singleton, so the module and the
 * generator share one instance.
 */
using Dalritor.Wpf.Controls;
using Dalritor.ExpressReport.Gui.AppCommands;
using Dalritor.ExpressReport.Gui.RecentActions;
using StructureMap;
using Dalritor.Wpf.Controls.AppCommands;

namespace Dalritor.ExpressReport.Gui
{
    /// <summary>
    /// Регистр Gui-библиотеки ExpressReport
    /// </summary>
    public class ExpressionReportGuiRegistry : Registry
    {
        public ExpressionReportGuiRegistry()
        {
            For<IAppCommandProvider>().Add<ReportAppCommandProvider>();
            For<IReportGenerateRecentActionService>().Use<ReportGenerateRecentActionService>().Singleton();
        }
    }
}
