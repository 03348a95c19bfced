/*
 * StructureMap registry. It adds this module to the IModule implementations and the report preview
 * creator to the editor form item creators, and it makes ReportUIGenerator the default
 * IReportUIGenerator.
 */
using Dalritor.ExpressReport.Gui.ReportPreviewItemCreator;
using Dalritor.Core.Module;
using StructureMap;
using Dalritor.Wpf.Controls.EditorForm;

namespace Dalritor.ExpressReport.Gui
{
    /// <summary>
    /// Регистр модуля
    /// </summary>
    public class ExpressReportGuiModuleRegistry : Registry
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public ExpressReportGuiModuleRegistry()
        {
            For<IModule>().Add<ExpressReportGuiModule>();
            For<EditorFormItemCreator>().Add<ReportPreviewItemCreator.ReportPreviewItemCreator>();
            For<IReportUIGenerator>().Use<ReportUIGenerator>();
        }
    }
}
