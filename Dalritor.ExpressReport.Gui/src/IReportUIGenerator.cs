/*
 * Runs report generation for an entity from a report view, or previews an already generated report
 * file.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EF;

namespace Dalritor.ExpressReport.Gui
{
    public interface IReportUIGenerator
    {
        void GenerateReportWin(IEntity entity, ReportView report, bool askParameters = true, bool logRecentAction = true);

        void PreviewGeneratedReport(ReportFile reportFile);
    }
}
