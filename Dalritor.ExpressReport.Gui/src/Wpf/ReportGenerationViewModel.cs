/*
 * View model for the report-selection dialog, which offers three sources: reports found for a
 * given object, all reports callable from the menu, and previously generated report files. Setting
 * Object rebuilds the found list and its visibility flags. The generated-file list reports its
 * selection back through PropertyChanged. Which selection counts depends on the active tab, which
 * ChangeReportSource records only through the text of the accept button.
 */
using System;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Core;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.ModelServices.Interfaces;
using Dalritor.Core.Security;
using Dalritor.ExpressReport.Gui.Properties;
using Dalritor.ModelServices;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.ExpressReport.Gui.Wpf
{
    public class ReportGenerationViewModel : ViewModelBase
    {
        private readonly IReportManager _reportManager;
        private readonly IDataStructService _dataStructService;
        private string _acceptButtonContent;
        private IEntity _object;
        private ReportView _selectedReport;
        private ReportFileData _selectedGeneratedReport;
        public ReportGenerationViewModel(IReportManager reportManager, IDataStructService dataStructService, IReportFileService reportFileService,
            ISysUserRepository sysUserRepository)
        {
            _reportManager = reportManager;
            _dataStructService = dataStructService;
            // Only reports flagged CallFromMenu appear in the All list.
            AllReports = new ObservableList<ReportView>(reportManager.GetReports(report => report.CallFromMenu));
            GeneratedReportList = new GeneratedReportListViewModel(reportFileService, sysUserRepository);
            // The generated list starts filtered to the current user and is searched before the
            // handler is attached. Its initial selection is therefore copied over directly a few
            // lines below rather than through the event.
            GeneratedReportList.SelectCurrentUser();
            GeneratedReportList.Search();
            GeneratedReportList.PropertyChanged += GeneratedReportList_PropertyChanged;
            SelectedGeneratedReport = GeneratedReportList.SelectedReport;
            _acceptButtonContent = Resources.ReportGenerationWindow_GenerateReport;
        }

        private void GeneratedReportList_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(GeneratedReportListViewModel.SelectedReport))
            {
                var viewModel = sender as GeneratedReportListViewModel;
                SelectedGeneratedReport = viewModel?.SelectedReport;
            }
        }

        public GeneratedReportListViewModel GeneratedReportList { get; }

        public IEntity Object
        {
            get => _object;
            set
            {
                // ObjectName and ObjectVisibility are notified as well, because both are computed
                // from Object.
                SetPropertyValue(ref _object, value, nameof(Object), nameof(ObjectName), nameof(ObjectVisibility));

                // A null or new (unsaved) entity gets an empty found list. For a saved entity,
                // GetObjectReports returns groups of reports, and SelectMany flattens them into
                // one list.
                if (value != null && !value.IsNew)
                {
                    FoundReports = new ObservableList<ReportView>(_reportManager.GetObjectReports(value, _dataStructService.GetModel()).SelectMany(pair => pair.Value));
                }
                else
                {
                    FoundReports = new ObservableList<ReportView>();
                }

                // FoundReports and FoundVisibility are raised by hand because FoundReports is
                // replaced after SetPropertyValue has already sent its notifications.
                OnPropertyChanged(nameof(FoundReports));
                OnPropertyChanged(nameof(FoundVisibility));
            }
        }

        public string ObjectName => Object?.ToString();

        public Visibility ObjectVisibility =>
            Object == null || Object.IsNew
                ? Visibility.Collapsed
                : Visibility.Visible;

        /// <summary>
        /// Stays null until Object is first assigned. FoundVisibility and the window's choice of
        /// starting tab both test Object for null before reading this list.
        /// </summary>
        public ObservableList<ReportView> FoundReports { get; set; }

        public Visibility FoundVisibility =>
            Object == null || Object.IsNew || !FoundReports.Any()
                ? Visibility.Collapsed
                : Visibility.Visible;

        public ObservableList<ReportView> AllReports { get; }

        public ReportView SelectedReport
        {
            get => _selectedReport;
            set => SetPropertyValue(ref _selectedReport, value, nameof(SelectedReport), nameof(IsReportSelected));
        }

        public ReportFileData SelectedGeneratedReport
        {
            get => _selectedGeneratedReport;
            set => SetPropertyValue(ref _selectedGeneratedReport, value, nameof(SelectedGeneratedReport), nameof(IsReportSelected));
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||. On the generated-reports tab only a generated file
        /// counts, and on any other tab only a template counts. For example, a template selected
        /// while the generated tab is active gives false.
        /// </summary>
        public bool IsReportSelected =>
            SelectedReport != null && !ViewReportTabActive ||
            SelectedGeneratedReport != null && ViewReportTabActive;

        public string AcceptButtonContent
        {
            get => _acceptButtonContent;
            set => SetPropertyValue(ref _acceptButtonContent, value, nameof(AcceptButtonContent));
        }

        /// <summary>
        /// categoryName is the Name of the newly selected tab. Only the tab named GeneratedReports
        /// switches the button to the view caption.
        /// </summary>
        public void ChangeReportSource(string categoryName)
        {
            if (categoryName == nameof(ReportGenerationWindow.GeneratedReports))
            {
                AcceptButtonContent = Resources.ReportGenerationWindow_ViewReport;
            }
            else
            {
                AcceptButtonContent = Resources.ReportGenerationWindow_GenerateReport;
            }

            // IsReportSelected depends on the tab, so it is raised even when no selection has
            // changed.
            OnPropertyChanged(nameof(IsReportSelected));
        }

        /// <summary>
        /// The active tab is recognised by comparing the button caption with the resource string,
        /// so the caption and this check must stay in step.
        /// </summary>
        private bool ViewReportTabActive => AcceptButtonContent == Resources.ReportGenerationWindow_ViewReport;
    }
}
