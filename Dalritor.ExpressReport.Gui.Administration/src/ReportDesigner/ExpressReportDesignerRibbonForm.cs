using System.IO;
using Dalritor.Core;
using Dalritor.Wpf.Controls.Controls;
using DevExpress.XtraReports.UserDesigner;

namespace Dalritor.ExpressReport.Gui.Administration.ReportDesigner
{
    /// <summary>
    /// The Windows Forms report designer: opens the report built over its empty data set and gives
    /// back the edited layout.
    /// </summary>
    public class ExpressReportDesignerRibbonForm : XRDesignRibbonForm, IExpressReportDesignerForm
    {
        private readonly IExpressReportCreator _expressReportCreator;

        public ExpressReportDesignerRibbonForm(IDbConnectionManager dbConnectionManager, IExpressReportCreator expressReportCreator, IUIApplicationService uiApplicationService)
        {
            _expressReportCreator = expressReportCreator;
        }

        /// <summary>
        /// The report is built from the parameter entity's values without loading data, so the
        /// designer shows the tables and columns only.
        /// </summary>
        public void OpenReport(ExpressReport report)
        {
            base.OpenReport(_expressReportCreator.CreateReport(report, report.FakeReportEntity.GetParametersValues(), true));
        }

        public string GetReport()
        {
            using (var memoryStream = new MemoryStream())
            {
                DesignPanel.Report.SaveLayoutToXml(memoryStream);
                memoryStream.Position = 0;
                using (var reader = new StreamReader(memoryStream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
