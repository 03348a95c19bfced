/*
 * Turns a report view into a finished report and shows it to the user. GenerateReportWin logs the
 * call and records it as a recent action. It then loads the report definition, fills default
 * parameter values from an entity, and may ask the user for parameters through the entity editor.
 * The report is built inside the long-operation executor, and the result is either shown in a
 * preview window or saved through the report manager. PreviewGeneratedReport opens a report that
 * was saved earlier from its stored document stream. Both methods turn failures into message boxes
 * through GetErrorMessage rather than letting them escape.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Service;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.LongOperation;
using Dalritor.Core.Module;
using Dalritor.Core.ModelServices.Interfaces;
using Dalritor.Core.Security;
using Dalritor.ModelServices;
using Dalritor.ExpressReport.Gui.RecentActions;
using Dalritor.ExpressReport.Gui.Wpf;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Dialogs;

namespace Dalritor.ExpressReport.Gui
{
    /// <summary>
    /// Генератор интерфейса отчета
    /// </summary>
    public class ReportUIGenerator : IReportUIGenerator
    {
        private readonly IModelLogService _modelLogService;
        private readonly IReportManager _reportManager;
        private readonly IReportFileService _reportFileService;
        private readonly IConfigurationService _configurationService;
        private readonly ISecurityService _securityService;
        private readonly IReportGenerateRecentActionService _reportGenerateRecentActionService;
        private readonly ILongOperationExecutor _longOperationExecutor;
        private readonly IExpressReportCreator _expressReportCreator;
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IEntityCommandFactory _entityCommandFactory;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="modelLogService">Сервис логов</param>
        /// <param name="reportManager">Менеджер отчетов</param>
        /// <param name="reportGenerateRecentActionService">Сервис последников для генерации отчетов</param>
        /// <param name="longOperationExecutor">Исполняющий долгие операции</param>
        /// <param name="expressReportCreator">Конструктор Express отчетов</param>
        /// <param name="uiApplicationService">Сервис пользовательского интерфейса</param>
        /// <param name="entityCommandFactory">Фабрика команд работы с сущностями</param>
        /// <param name="reportFileService">Сервис работы с файлами отчетов</param>
        /// <param name="configurationService">Сервис конфигураций</param>
        /// <param name="securityService">Сервис безопасности</param>
        public ReportUIGenerator(IModelLogService modelLogService, IReportManager reportManager,
            IReportGenerateRecentActionService reportGenerateRecentActionService,
            ILongOperationExecutor longOperationExecutor, IExpressReportCreator expressReportCreator,
            IUIApplicationService uiApplicationService, IEntityCommandFactory entityCommandFactory,
            IReportFileService reportFileService, IConfigurationService configurationService,
            ISecurityService securityService)
        {
            _modelLogService = modelLogService;
            _reportManager = reportManager;
            _reportFileService = reportFileService;
            _configurationService = configurationService;
            _securityService = securityService;
            _reportGenerateRecentActionService = reportGenerateRecentActionService;
            _longOperationExecutor = longOperationExecutor;
            _expressReportCreator = expressReportCreator;
            _uiApplicationService = uiApplicationService;
            _entityCommandFactory = entityCommandFactory;
        }

        /// <summary>
        /// Сгенерировать отчет
        /// </summary>
        /// <param name="entity">Объект отчета</param>
        /// <param name="report">Отчет</param>
        /// <param name="askParameters">Спросить параметры</param>
        /// <param name="logRecentAction">Залогировать действие</param>
        public async void GenerateReportWin(IEntity entity, ReportView report, bool askParameters = true, bool logRecentAction = true)
        {
            // The show log entry and the recent action are written before parameters are read, so
            // they stay even when the user cancels or loading fails.
            _modelLogService.AddLogAction(LogAction.Show, new UniqueIdentifierGuid(report.UID), LogMessage.GetMessage(report.Name, ReportManagerActivityType.Show, null));

            if (logRecentAction)
            {
                var args = new ReportGenerateRecentActionArgs
                {
                    Entity = entity,
                    ReportView = report,
                    Title = report.Name
                };

                _reportGenerateRecentActionService.LogAction(args, report.IconImageSource);
            }

            ExpressReport expressReport;
            Dictionary<ExpressReportParameter, object> parameters;
            string documentName;
            try
            {
                // Loading and parameter collection share one try block, so a failure at any of
                // these steps shows an error and stops generation before any long operation
                // starts.
                expressReport = _reportManager.GetExpressReport(report);

                // Defaults come from the entity only when one is given; with no entity the report
                // keeps its own defaults.
                if(entity != null)
                    _reportManager.FillParametersDefaultValues(entity, expressReport);

                // Parameters are prompted only when askParameters is true and either there is no
                // entity or the report is not a direct call. Example: with an entity and
                // IsDirectCall true, no dialog opens and the entity's defaults are used as they
                // are.
                parameters = GetParameters(expressReport, out documentName, askParameters && (entity == null || !report.IsDirectCall));
            }
            catch (Exception e)
            {
                _uiApplicationService.ShowMessage(GetErrorMessage(e.Message),
                    Resources.BaseProcesses_GenerateReportCaption, ButtonsType.Ok, IconType.Error);
                return;
            }
            // A null result means the user closed the parameters editor without confirming, so
            // generation stops without a message.
            if (parameters == null)
                return;

            var invalidFileNameChars = new HashSet<char>(Path.GetInvalidFileNameChars());

            // documentName is assigned in GetParameters whenever parameters are returned.
            // Characters the file system rejects are dropped here; on Windows, "Sales 01/02"
            // becomes "Sales 0102".
            var defaultFileName = new string(documentName.Where(c => !invalidFileNameChars.Contains(c)).ToArray());

            try
            {
                // Report creation runs through the executor with an indeterminate progress title.
                // Failures that surface through the await are handled by the catch blocks below.
                var generatedReport = await _longOperationExecutor.ExecuteTaskAsync(status =>
                {
                    status.Indeterminate = true;
                    status.Title = "Подождите, идет генерация отчета.";

                    return _expressReportCreator.CreateReport(expressReport, parameters, false);
                });
                // Sets the file name the preview suggests when the user exports.
                generatedReport.PrintingSystem.ExportOptions.PrintPreview.DefaultFileName = defaultFileName;

                // PreviewOnGeneration chooses between showing the report now and saving it for
                // later viewing.
                if (report.PreviewOnGeneration)
                {
                    generatedReport.PrintingSystem.ExportOptions.PrintPreview.DefaultFileName = defaultFileName;
                    generatedReport.DisplayName = report.Name;

                    // Fallback icon used when the report view supplies none.
                    var defaultImageSource = ImageResourceHelper.GetImage("Image/new_dalritor/window_reports_16.png", "Dalritor.Common.Resource");
                    var windowViewModel = new ReportPreviewViewModel(_reportManager, _modelLogService, _uiApplicationService, report.UID, _configurationService, _securityService)
                    {
                        Report = generatedReport,
                        DocumentName = documentName,
                        Icon = report.IconImageSource ?? defaultImageSource
                    };

                    var wnd = new ReportPreviewWindow
                    {
                        DataContext = windowViewModel
                    };

                    // The view model carries the report UID and the services it needs from here
                    // on.
                    _uiApplicationService.ShowWpfDialog(wnd);
                }
                else
                {
                    // Saving uses the unfiltered documentName, not defaultFileName, together with
                    // the template UID and the current user's name.
                    _reportManager.SaveGeneratedReport(report.UID, generatedReport, documentName, _securityService.GetCurrentUserName());
                    _uiApplicationService.ShowMessage(Resources.BaseProcesses_GenerateReportFinished,
                        Resources.BaseProcesses_SaveGeneratedReportCaption, ButtonsType.Ok, IconType.Info, null);

                    // A second log entry, with activity Create, is written only after the save and
                    // the confirmation message have completed.
                    _modelLogService.AddLogAction(LogAction.Show, new UniqueIdentifierGuid(report.UID), LogMessage.GetMessage(report.Name, ReportManagerActivityType.Create, null));
                }
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory failures get a dedicated message instead of the raw text. This
                // catch must come before the general one, because C# rejects a specific catch
                // placed after a catch that already covers it.
                _uiApplicationService.ShowMessage(Dalritor.ExpressReport.Gui.Properties.Resources.CreateReport_OutOfMemory, Resources.BaseProcesses_GenerateReportCaption,
                    ButtonsType.Ok, IconType.Error);
            }
            catch (Exception e)
            {
                _uiApplicationService.ShowMessage(GetErrorMessage(e.Message),
                    Resources.BaseProcesses_GenerateReportCaption, ButtonsType.Ok, IconType.Error);
            }
        }

        /// <summary>
        /// Returns null only when the user cancels the editor. Otherwise it sets documentName and
        /// returns the values stored on the report's FakeReportEntity.
        /// </summary>
        private Dictionary<ExpressReportParameter, object> GetParameters(ExpressReport report, out string documentName, bool askParameters = true)
        {
            documentName = null;
            if (askParameters)
            {
                // The dialog opens only if at least one property is a FakeReportEntityPropertyInfo
                // whose ExpressParameter is set and not virtual. A report whose parameters are all
                // virtual skips the dialog. NeedSave and NeedRefresh are false, so edits stay on
                // FakeReportEntity for GetParametersValues to read.
                if (report.ParametersReportEntityType.GetProperties(true)
                    .OfType<FakeReportEntityPropertyInfo>().Any(it => it.ExpressParameter != null && !it.ExpressParameter.IsVirtual))

                    if (!_entityCommandFactory.EntityEdit(new EntityEditCommandContext
                    {
                        Entity = report.FakeReportEntity,
                        NeedRefresh = false,
                        NeedSave = false,
                        NeedValidate = true,
                        ShowDialog = true,
                        FormDataType = FormDataType.Report,
                        CustomTitle = $"Параметры отчета '{report.Name}'",
                        CustomEditorForm = report.UseCustomParametersForm ? report.CustomParametersFormWpf : null,
                        CommandProvider = new ReportParametersCommandProvider(report)
                    }))
                    {
                        // documentName stays null on this path, and the caller stops as soon as it
                        // sees the null result.
                        return null;
                    }
            }

            documentName = _reportManager.GetReportFileName(report);
            // The values include the defaults filled from the entity plus any edits made in the
            // dialog.
            return report.FakeReportEntity.GetParametersValues();
        }

        /// <summary>
        /// Предварительный просмотр сгенерированного отчета
        /// </summary>
        /// <param name="reportFile">Файл отчета</param>
        public void PreviewGeneratedReport(ReportFile reportFile)
        {
            try
            {
                // The stream is disposed when the using block exits after ShowWpfDialog returns,
                // so the view model can read it only until then.
                using (var docStream = _reportFileService.ReadReportDocument(reportFile.AttachmentId.Value))
                {
                    var icon = ImageResourceHelper.GetImage("Image/new_dalritor/window_reports_16.png", "Dalritor.Common.Resource");
                    var invalidFileNameChars = new HashSet<char>(Path.GetInvalidFileNameChars());

                    // The template ID links the preview to its report template. The attachment
                    // name is stripped of invalid file-name characters, in the same way as in
                    // GenerateReportWin.
                    var windowViewModel = new ReportPreviewViewModel(_reportManager, _modelLogService, _uiApplicationService,
                        reportFile.TemplateID, _configurationService, _securityService)
                    {
                        DocumentStream = docStream,
                        DocumentName = new string(reportFile.Attachment.Name.Where(c => !invalidFileNameChars.Contains(c)).ToArray()),
                        Icon = icon,
                    };
                    var wnd = new ReportPreviewWindow
                    {
                        DataContext = windowViewModel
                    };

                    _uiApplicationService.ShowWpfDialog(wnd);
                }
            }
            catch (Exception e)
            {
                // Read failures and window failures alike end here as an error message.
                _uiApplicationService.ShowMessage(GetErrorMessage(e.Message), Resources.BaseProcesses_GenerateReportCaption, ButtonsType.Ok, IconType.Error);
            }
        }

        /// <summary>
        /// Prefix of the exception text that GetErrorMessage recognises as a data source error.
        /// </summary>
        public const string ERROR_INVALID_DATASOURCE = "An object assigned to the DataSource property cannot be used";

        private string GetErrorMessage(string message)
        {
            // string.StartsWith(string) compares using the current culture. Text beginning with
            // the constant maps to the data source error resource; any other text, such as
            // "Timeout", is formatted into the generic error resource.
            return
                message.StartsWith(ERROR_INVALID_DATASOURCE)
                    ?
                    Properties.Resources.ReportGeneration_DataSourceError
                    :
                    string.Format(Properties.Resources.ReportGeneration_Error, message);
        }
    }
}
