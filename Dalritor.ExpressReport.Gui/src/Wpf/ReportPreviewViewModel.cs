/*
 * View model for the standalone report preview window, fed either a built XtraReport or a stream
 * holding a saved document. CreateDocument turns whichever is present into DocumentSource and sets
 * the export defaults, so it must run before DocumentSource is read. ReportPreviewWindow calls it
 * when this view model becomes its DataContext. Loading from a stream sets a flag that disables
 * and hides saving to the database. Saving stores the report, logs the action, informs the user
 * and raises OnRequestClose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using DevExpress.RichEdit.Export.Builders.DocModel;
using DevExpress.XtraPrinting;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.Security;
using Dalritor.ModelServices;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using DevExpress.Xpf.DocumentViewer;
using DevExpress.Xpf.Printing;
using DevExpress.XtraReports.UI;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.Activities;
using Dalritor.Core.DataStruct.Service;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.ModelServices.Interfaces;

namespace Dalritor.ExpressReport.Gui.Wpf
{
    public class ReportPreviewViewModel : ViewModelBase
    {
        private readonly IReportManager _reportManager;
        private readonly IModelLogService _modelLogService;
        private readonly IUIApplicationService _uiApplicationService;
        /// <summary>
        /// Fixed suffix shown after the document name in PreviewTitle.
        /// </summary>
        private readonly string _previewTitleEnd;
        private Guid _templateUid;
        private readonly ISecurityService _securityService;
        private ImageSource _icon;
        /// <summary>
        /// Set once a stream-loaded document is shown, and never reset afterwards.
        /// </summary>
        private bool _isPrnx;

        static ReportPreviewViewModel()
        {
            Trace.Write(new BookmarkInfo());
        }

        public ReportPreviewViewModel(IReportManager reportManager, IModelLogService modelLogService, IUIApplicationService uiApplicationService,
            Guid templateUid, IConfigurationService configurationService, ISecurityService securityService)
        {
            _reportManager = reportManager;
            _modelLogService = modelLogService;
            _uiApplicationService = uiApplicationService;

            _previewTitleEnd = "Предварительный просмотр";
            _templateUid = templateUid;
            ConfigurationService = configurationService;
            _securityService = securityService;
            // The command can run only when the document was not loaded from a stream.
            SaveDbCommand = new RelayCommand(SaveDb, () => !_isPrnx);
        }

        private void SaveDb()
        {
            // The report is stored under the template UID with the document name and the current
            // user's name. Report must be set, because its DisplayName is read for the log entry.
            _reportManager.SaveGeneratedReport(_templateUid, Report, DocumentName, _securityService.GetCurrentUserName());
            _modelLogService.AddLogAction(LogAction.Save, new UniqueIdentifierGuid(_templateUid), LogMessage.GetMessage(Report.DisplayName, ReportManagerActivityType.GeneratedReportEstablish));
            _uiApplicationService.ShowMessage(Resources.BaseProcesses_GenerateReportFinished, Resources.BaseProcesses_SaveGeneratedReportCaption, ButtonsType.Ok, IconType.Information);
            // ReportPreviewWindow subscribes to this event and closes itself in response.
            OnRequestClose?.Invoke(this, new EventArgs());
        }

        public ICommand SaveDbCommand { get; private set; }

        public bool IsSaveDbVisible => !_isPrnx;

        public event EventHandler OnRequestClose;

        public XtraReport Report { get; set; }

        public Stream DocumentStream { get; set; }

        public ImageSource Icon
        {
            get => _icon;
            set => SetPropertyValue(ref _icon, value, nameof(Icon));
        }

        /// <summary>
        /// For example, the document "Sales" gives "Sales - " followed by the fixed suffix.
        /// </summary>
        public string PreviewTitle => $"{DocumentName} - {_previewTitleEnd}";

        public string DocumentName { get; set; }

        public ILink DocumentSource { get; set; }

        public IConfigurationService ConfigurationService { get; }

        public void CreateDocument()
        {
            // A Report takes precedence, and the stream is used only when Report is null. With
            // neither set, DocumentSource is left unchanged.
            if (Report != null)
            {
                DocumentSource = Report;
                // The document is generated before the export options are set on its
                // PrintingSystem.
                Report.CreateDocument();
                Report.PrintingSystem.ExportOptions.PrintPreview.DefaultFileName = GetDefaultFileName();
                Report.PrintingSystem.ExportOptions.PrintPreview.SaveMode = SaveMode.UsingDefaultPath;
                // Saved files default to the configured upload directory under the cleaned
                // document name.
                Report.PrintingSystem.ExportOptions.PrintPreview.DefaultDirectory = ConfigurationService.UploadDirectory;
            }
            else if (DocumentStream != null)
            {
                // Marks the preview as a stored document, which disables the save-to-database
                // command.
                _isPrnx = true;
                var link = new SimpleLink();
                link.PrintingSystem.LoadDocument(DocumentStream);
                link.PrintingSystem.ExportOptions.PrintPreview.DefaultFileName = GetDefaultFileName();
                link.PrintingSystem.ExportOptions.PrintPreview.DefaultDirectory = ConfigurationService.UploadDirectory;
                link.PrintingSystem.ExportOptions.PrintPreview.SaveMode = SaveMode.UsingDefaultPath;
                DocumentSource = link;
            }
        }

        /// <summary>
        /// Drops every character that Path.GetInvalidFileNameChars reports. For example, on Windows
        /// "Q1: sales/north" becomes "Q1 salesnorth".
        /// </summary>
        private string GetDefaultFileName()
        {
            var invalidFileNameChars = new HashSet<char>(Path.GetInvalidFileNameChars());
            return new string(DocumentName.Where(c => !invalidFileNameChars.Contains(c)).ToArray());
        }
    }
}
