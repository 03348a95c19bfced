/*
 * Registers the report administration GUI with the StructureMap container. Use sets the one
 * implementation of the wizard form factory. Add appends this library's command provider, form
 * item designer creator, dependency provider and entity type editor page to plugin types that can
 * hold several implementations.
 */
using Dalritor.Core.Dependency;
using Dalritor.ExpressReport.Gui.Administration.AppCommands;
using Dalritor.ExpressReport.Gui.Administration.ReportPreviewItemCreator;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.TypeEditors;
using StructureMap;

namespace Dalritor.ExpressReport.Gui.Administration
{
    /// <summary>
    /// Регистр административной Gui-библиотеки ExpressReport
    /// </summary>
    public class ReportAdministrationGuiRegistry : Registry
    {
        public ReportAdministrationGuiRegistry()
        {
            For<IReportWizardFormFactory>().Use<ReportWizardFormFactory>();
            For<IAppCommandProvider>().Add<ExpressReportAppCommandProvider>();
            For<EditorFormItemDesignCreator>().Add<ReportPreviewItemDesignerCreator>();
            For<IDalritorDependencyProvider>().Add<ReportDependencyProvider>();
            For<IEntityTypeEditorPage>().Add<ExpressReportPage>();
        }
    }
}
