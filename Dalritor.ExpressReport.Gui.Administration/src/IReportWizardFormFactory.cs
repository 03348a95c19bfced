/*
 * Declares the factory that report editing uses to create tab, edit and relations view models, the
 * edit window and new report views, and to run report and layout editing. The provider hands it to
 * both app commands.
 */
using Dalritor.ExpressReport.Gui.Administration.ReportWizard;

namespace Dalritor.ExpressReport.Gui.Administration
{
    public interface IReportWizardFormFactory
    {
        ReportDataTabViewModel CreateReportDataTabViewModel();

        /// <summary>
        /// Like the data source, expression property and parameter creators, this one takes a set
        /// of invalid names and an isNew flag along with the view being edited.
        /// </summary>
        ReportCatalogEditViewModel CreateReportCatalogEditViewModel(
            ReportCatalogViewModel catalogView, 
            ExpressReport report,  
            System.Collections.Generic.HashSet<string> invalidNames, 
            bool isNew);

        ReportCommonPropertyEditViewModel CreateReportCommonPropertyEditViewModel(
            ReportCommonPropertyViewModel propertyView, 
            ExpressReport expressReport);

        ReportDataSourceEditViewModel CreateReportDataSourceEditViewModel(
            ReportDataSourceViewModel dataSourceView, 
            System.Collections.Generic.HashSet<string> invalidNames,
            bool isNew);

        ReportExpressionPropertyEditViewModel CreateReportExpressionPropertyEditViewModel(
            ReportExpressionPropertyViewModel propertyView,
            ExpressReport report,
            System.Collections.Generic.HashSet<string> invalidNames,
            bool isNew);

        ReportParameterEditViewModel CreateReportParameterEditViewModel(
            ReportParameterViewModel parameterView, 
            System.Collections.Generic.HashSet<string> invalidNames,
            bool isNew);

        ReportParametersFormEditorViewModel CreateReportParametersFormEditorViewModel(
            ExpressReport expressReport);

        ReportEntityEditWindow CreateEditWindow(ReportEntityEditViewModel editViewModel);

        ReportRelationsViewModel CreateReportRelationsViewModel(ExpressReport report);

        ReportCustomRelationEditViewModel CreateReportCustomRelationEditViewModel(
            ReportCustomRelationViewModel relationView,
            ExpressReport expressReport,
            ExtendedDataSet dataSet,
            bool isNew);

        /// <summary>
        /// EditReport, OldEditReportLayout and EditReportLayout each return a bool for the given
        /// report, and the two layout methods are separate entries, so each caller picks which one
        /// to invoke.
        /// </summary>
        bool EditReport(ExpressReport report);

        bool OldEditReportLayout(ExpressReport report);

        bool EditReportLayout(ExpressReport report);

        /// <summary>
        /// The group parameter defaults to null, so callers may create a report view without naming
        /// a group.
        /// </summary>
        ReportView CreateReport(string group = null);
    }
}
