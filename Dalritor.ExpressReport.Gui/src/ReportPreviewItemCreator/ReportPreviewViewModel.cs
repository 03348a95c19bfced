/*
 * View model behind an embedded report preview. It holds the chosen report template, the zoom mode
 * and a table of parameter expressions keyed by parameter name. When the preview asks for its
 * document through GetReport, each non-empty expression is evaluated against the form's current
 * Entity and replaces the template's default value before the report is built. Refresh is routed
 * to a RefreshCommand that the host assigns, and the same command is exposed as the form's Refresh
 * command.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;
using DevExpress.Xpf.DocumentViewer;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;
using Dalritor.Wpf.Controls.Printing;
using Dalritor.Wpf.Controls.Security;

namespace Dalritor.ExpressReport.Gui.ReportPreviewItemCreator
{
    public class ReportPreviewViewModel : BaseLayoutViewModel, IPrintPreviewControlViewModel, IRefreshableControl, ICommandsControlViewModel
    {
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly IExpressReportCreator _expressReportCreator;
        private ReportView _selectedReport;

        public IReportManager ReportManager { get; }

        public ReportPreviewViewModel(LayoutItemViewModel context, IReportManager reportManager, IExpressionEvaluator expressionEvaluator, IExpressReportCreator expressReportCreator) : base(context)
        {
            _expressionEvaluator = expressionEvaluator;
            _expressReportCreator = expressReportCreator;
            ReportManager = reportManager;
            Parameters = new Dictionary<string, Expression>();
        }

        public ReportView SelectedReport
        {
            get => _selectedReport;
            set => SetPropertyValue(ref _selectedReport, value, nameof(SelectedReport));
        }
        
        public ZoomMode ZoomMode { get; set; }

        public Dictionary<string, Expression> Parameters { get; }
        
        /// <summary>
        /// Both out values are set before the null check, so with no report selected the caller
        /// gets a null UID and name together with a null link.
        /// </summary>
        public DevExpress.XtraPrinting.ILink GetReport(out Guid? reportUid, out string reportName)
        {
            reportUid = _selectedReport?.UID;
            reportName = _selectedReport?.Name;
            if (_selectedReport == null)
            {
                return null;
            }

            var expressReport = ReportManager.GetExpressReport(SelectedReport);
            // Starts from the template's default parameter values. Only parameters named in
            // Parameters are overwritten, and the rest keep their defaults.
            var dictionary = expressReport.FakeReportEntity.GetParametersValues();
            foreach (var keyValuePair in Parameters.Where(p => p.Value != null && p.Value!= Expression.Empty))
            {
                // The parameter is looked up by its name; when none matches, FirstOrDefault yields
                // a default key and the expression is skipped.
                var parameterKey = dictionary.FirstOrDefault(p => p.Key.Key == keyValuePair.Key).Key;
                if (parameterKey == null)
                {
                    continue;
                }
                // Evaluation runs on every call, so a rebuilt preview reflects the entity's
                // current values.
                dictionary[parameterKey] = _expressionEvaluator.Evaluate(keyValuePair.Value, Entity, out _, null, null, null, false, true);
            }

            var result = _expressReportCreator.CreateReport(expressReport, dictionary);
            // Saving from this preview uses the user's Personal folder as its default path.
            result.ExportOptions.PrintPreview.DefaultDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            result.ExportOptions.PrintPreview.SaveMode = DevExpress.XtraPrinting.SaveMode.UsingDefaultPath;
            return result;
        }

        /// <summary>
        /// Both arguments are ignored. Nothing happens while RefreshCommand is still unassigned.
        /// </summary>
        public void Refresh(bool refreshParent = true, RefreshFormDb refreshFromDb = RefreshFormDb.No)
        {
            RefreshCommand?.Execute(null);
        }

        /// <summary>
        /// The preview tracks no entities of its own for refresh.
        /// </summary>
        public IEnumerable<IEntity> GetRefreshableEntities()
        {
            return Enumerable.Empty<IEntity>();
        }

        public RelayCommand RefreshCommand { get; set; }

        public Action<bool, RefreshFormDb> GetRefreshAction()
        {
            return Refresh;
        }

        /// <summary>
        /// Exposes RefreshCommand under the name of CommandName.Refresh. The entry's value stays
        /// null until the host sets the command.
        /// </summary>
        public Dictionary<string, RelayCommand> GetAllCommands()
        {
            return new Dictionary<string, RelayCommand>
            {
                { CommandName.Refresh.ToString(), RefreshCommand },
            };
        }
    }
}
