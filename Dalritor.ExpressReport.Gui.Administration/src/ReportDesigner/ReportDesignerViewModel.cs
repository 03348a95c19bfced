/*
 * Builds a report for the designer from an express report definition, using the parameter values
 * of its FakeReportEntity, and keeps the report's DataMember only if the data set returned
 * alongside it has a table or relation of that name. Preview failures raised by the report are
 * turned into an error message shown through the UI service. ReportLayout serialises the report's
 * current layout to an XML string on each read.
 */
using System.IO;
using System.Text;
using Dalritor.Core.Components;
using Dalritor.ExpressReport.Gui.Administration.Properties;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.ExpressReport;

namespace Dalritor.ExpressReport.Gui.Administration.ReportDesigner
{
    public class ReportDesignerViewModel : ViewModelBase
    {
        private readonly IUIApplicationService _uiService;

        public ReportDesignerViewModel(Dalritor.ExpressReport.ExpressReport expressReport, IExpressReportCreator reportCreator, IUIApplicationService uiService)
        {
            _uiService = uiService;

            Title = string.Format(Resources.ReportDesignerWindow_Title, expressReport.Name);
            ExtendedDataSet dataSet;
            // The out data set is the one whose table and relation names decide below whether
            // DataMember is kept.
            Report = reportCreator.CreateReport(expressReport, expressReport.FakeReportEntity.GetParametersValues(), true, out dataSet);

            // A DataMember found in neither TableNameData nor RelationNameData is cleared to null,
            // so the report does not stay bound to a member the data set lacks.
            if (!dataSet.TableNameData.ContainsKey(Report.DataMember) && !dataSet.RelationNameData.ContainsKey(Report.DataMember))
            {
                Report.DataMember = null;

            }

            Report.PreviewFailed += ReportOnPreviewFailed;
        }

        public string Title { get; }
        public ExtendedReport Report { get;  }

        public string ReportLayout
        {
            get
            {
                string content;
                using (var memoryStream = new MemoryStream())
                {
                    Report.SaveLayoutToXml(memoryStream);
                    // Rewinds to the start so ReadToEnd reads the layout just written rather than
                    // continuing from where writing stopped.
                    memoryStream.Position = 0;
                    var reader = new StreamReader(memoryStream);
                    content = reader.ReadToEnd();
                    reader.Close();
                }
                return content;
            }
        }

        private void ReportOnPreviewFailed(System.Exception exception)
        {
            StringBuilder message = new StringBuilder();
            message.AppendLine(Resources.ReportGeneration_Error);
            message.AppendLine();

            // The hint lines are added only when the exception text begins with this exact English
            // phrase; any other message yields just the generic line, a blank line, the label and
            // the original text.
            if (exception.Message.StartsWith("An object assigned to the DataSource property cannot be used"))
            {
                message.AppendLine(Resources.ReportGeneration_Error_InvalidDataSource1);
                message.AppendLine(Resources.ReportGeneration_Error_InvalidDataSource2);
                message.AppendLine();
            }

            message.AppendLine(Resources.ReportGeneration_Error_OriginalMessage);
            message.AppendLine(exception.Message);
            _uiService.ShowMessage(message.ToString(), Dalritor.Common.Resource.Properties.Resources.Common_Error, ButtonsType.OK, IconType.Error);
        }
    }
}
