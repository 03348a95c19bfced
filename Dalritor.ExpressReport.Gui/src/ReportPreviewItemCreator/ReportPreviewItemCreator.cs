/*
 * Builds a report-preview layout item from saved layout XML. ReadPropertiesFromXml copies the
 * SelectedReport, FitMode and Parameters attributes into a dictionary. ReadFromXml turns that
 * dictionary into a ReportPreviewViewModel and wraps it in a DalritorPrintPreviewControl. The
 * services given to the constructor are only passed on to the view model, the expression parser
 * and the preview control.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.DocumentViewer;
using DevExpress.Xpf.LayoutControl;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;
using Dalritor.Wpf.Controls.Printing;

namespace Dalritor.ExpressReport.Gui.ReportPreviewItemCreator
{
    public class ReportPreviewItemCreator : EditorFormItemCreator
    {
        private readonly IReportManager _reportManager;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly IExpressReportCreator _expressReportCreator;

        private readonly IModelLogService _modelLogService;
        private readonly IConfigurationService _configurationService;

        public ReportPreviewItemCreator(IReportManager reportManager, IExpressionEvaluator expressionEvaluator, IExpressReportCreator expressReportCreator,
            IExpressionParsing expressionParsing, IModelLogService modelLogService, IConfigurationService configurationService)
        {
            _reportManager = reportManager;
            _expressionParsing = expressionParsing;
            _modelLogService = modelLogService;
            _configurationService = configurationService;
            _expressionEvaluator = expressionEvaluator;
            _expressReportCreator = expressReportCreator;
        }

        public override string Prefix => "rp_";

        public override UIElement ReadFromXml(Dictionary<string, string> e, LayoutItemViewModel context, bool isOnTabbedControl)
        {
            // The fit mode falls back to FitToWidth when the attribute is null and also when its
            // text is not a ZoomMode name.
            if (!(e["FitMode"] != null && Enum.TryParse(e["FitMode"], out ZoomMode fitMode)))
            {
                fitMode = ZoomMode.FitToWidth;
            }

            // The report is looked up by the GUID stored in SelectedReport. A null attribute
            // leaves the preview without a report, and the view model's GetReport then returns
            // null.
            var DataContext = new ReportPreviewViewModel(context, _reportManager, _expressionEvaluator, _expressReportCreator)
            {
                SelectedReport = e["SelectedReport"] != null ? _reportManager.GetReport(Guid.Parse(e["SelectedReport"])) : null,
                ZoomMode = fitMode,
            };
            if (e["Parameters"] != null)
            {
                var maskParams = e["Parameters"];
                // Parameters holds name:expression pairs separated by semicolons. Colons and
                // semicolons inside an expression are stored as <colon> and <semicolon> and are
                // restored only after splitting. For example, "Year:2020;Title:a<colon>b" gives
                // Year parsed from "2020" and Title parsed from "a:b". An empty string gives no
                // pairs.
                foreach (var param in !string.IsNullOrEmpty(maskParams) ? maskParams.Split(';') : new string[0])
                {
                    var maskPair = param.Split(':');
                    // Pieces that don't split into exactly two parts are skipped. A repeated name
                    // makes Dictionary.Add throw.
                    if (maskPair.Length == 2)
                    {
                        DataContext.Parameters.Add(maskPair[0], _expressionParsing.Parse(maskPair[1].Replace("<colon>", ":").Replace("<semicolon>", ";")));
                    }
                }
            }

            var printPreviewControl = new Dalritor.Wpf.Controls.Printing.DalritorPrintPreviewControl(_modelLogService, _configurationService)
            {
                DataContext = DataContext,
                MaxHeight = 1000
            };
            // The control is hidden from the user when the item sits on a tabbed control.
            printPreviewControl.SetVisibleToUser(!isOnTabbedControl);
            return printPreviewControl;
        }

        /// <summary>
        /// All three keys that ReadFromXml reads are always added here, so only their values vary
        /// and may be null.
        /// </summary>
        public override Dictionary<string, string> ReadPropertiesFromXml(LayoutControlReadElementFromXMLEventArgs e)
        {
            return new Dictionary<string, string>
            {
                {"SelectedReport", e.Xml.GetAttribute("SelectedReport")},
                {"FitMode", e.Xml.GetAttribute("FitMode")},
                {"Parameters", e.Xml.GetAttribute("Parameters")},
            };
        }
    }
}
