/*
 * Shows a report in a print-preview viewer as a deferred-loaded, refreshable control that also
 * supplies ribbon commands. Refresh asks the view model for the report on a background task,
 * writes a view-report entry to the model log, then hands the link to the viewer on the UI
 * dispatcher. Load, which SetVisibleToUser calls the first time the control becomes visible, runs
 * the first refresh. RefreshCommand forces a reload from the database and is pushed to each new
 * view model when the DataContext changes.
 */
namespace Dalritor.Wpf.Controls.Printing
{
    using System;
    using System.Threading.Tasks;
    using System.Windows;
    using Dalritor.Wpf.Controls.DataStruct.Interfaces;
    using Dalritor.Core.Common;
    using Dalritor.Core.Common.Interfaces;
    using Dalritor.Core.DataStruct;
    using Dalritor.Core.DataStruct.Activities;
    using Dalritor.Core.DataStruct.Service;
    using Dalritor.Core.DataStruct.Services;
    using Dalritor.Core.ModelServices.Interfaces;
    using Dalritor.ModelServices;
    using DevExpress.Xpf.Ribbon;
    using DevExpress.XtraPrinting;
    using Ribbon;
    using ILogService = Dalritor.Core.ModelServices.Interfaces.ILogService;

    /// <summary>
    /// Контрол просмотра печатных форм.
    /// </summary>
    public partial class DalritorPrintPreviewControl : IRefreshableControl, IDeferredLoadControlModel, ICommandsProviderControl
    {
        /// <summary>
        /// Сервис для работы с журналом изменения моделей.
        /// </summary>
        private readonly IModelLogService _modelLogService;

        /// <summary>
        /// Настройки.
        /// </summary>
        private readonly IConfigurationService _configurationService;

        /// <summary>
        /// Модель представления.
        /// </summary>
        public IPrintPreviewControlViewModel ViewModel
        {
            // Returns null when the DataContext does not implement IPrintPreviewControlViewModel.
            get { return DataContext as IPrintPreviewControlViewModel; }
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        public DalritorPrintPreviewControl(IModelLogService modelLogService, IConfigurationService configurationService)
        {
            _modelLogService = modelLogService;
            _configurationService = configurationService;
            InitializeComponent();
            // The command can always run and calls Refresh with refreshParent false and
            // RefreshFormDb.Yes, unlike the defaults of true and No.
            RefreshCommand = new Core.RelayCommand(x => Refresh(false, RefreshFormDb.Yes), o => { return true; });

            //установить зависимость
            Viewer.ConfigurationService = configurationService;
        }

        /// <summary>
        /// Переопределяем команду Refresh.
        /// </summary>
        public Core.RelayCommand RefreshCommand { get; private set; }

        /// <summary>
        /// Обновить.
        /// </summary>
        /// <param name="refreshParent">Обновить родительскую форму.</param>
        /// <param name="refreshFromDb">Перечитывать данные из БД.</param>
        public void Refresh(bool refreshParent = true, RefreshFormDb refreshFromDb = RefreshFormDb.No)
        {
            // The dispatcher and the view model are captured on the UI thread, because DataContext
            // is a dependency property and cannot be read from the background task.
            var uiDispatcher = Application.Current.Dispatcher;
            var viewModel = ViewModel;
            new TaskFactory().StartNew(() =>
            {
                //Установить Culture для раздела, т.к. в отдельном потоке.
                System.Threading.Thread.CurrentThread.CurrentUICulture = _configurationService.UICulture;
                Guid? auditAssociatedObjectUid;
                string logAuditMessage;
                // When no report link is returned, nothing is logged and the viewer keeps its
                // current document.
                var link = viewModel.GetReport(out auditAssociatedObjectUid, out logAuditMessage);
                if (link != null)
                {
                    // A missing object UID is logged as an empty Guid through GetValueOrDefault.
                    _modelLogService.AddLogAction(LogAction.SpecialAction, new UniqueIdentifierGuid(auditAssociatedObjectUid.GetValueOrDefault()),
                        LogMessage.GetMessage(logAuditMessage, ReportManagerActivityType.ViewReport));

                    // BeginInvoke queues the viewer update on the UI thread without the task
                    // waiting for it.
                    uiDispatcher.BeginInvoke(new Action(() =>
                    {
                        // A report built for a view model that is no longer the DataContext is not shown.
                        if (!ReferenceEquals(ViewModel, viewModel))
                        {
                            return;
                        }
                        Viewer.DocumentSource = link;
                        Viewer.ZoomMode = ViewModel.ZoomMode;
                        link.CreateDocument(true);
                    }));
                }
            });
        }

        /// <summary>
        /// Метод получения перечня связанных сущностей.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IEntity> GetRefreshableEntities()
        {
            // The control reports no related entities, so none of them trigger a refresh of this
            // control.
            return new IEntity[0];
        }

        public bool Loaded { get; private set; }

        public void Load()
        {
            // Loaded is set before Refresh so that later visibility changes do not call Load
            // again.
            Loaded = true;
            Refresh();
        }

        public void SetVisibleToUser(bool visible)
        {
            // Only the first time the control becomes visible loads it; hiding it, or showing it
            // again, does nothing.
            if (visible && !Loaded)
            {
                Load();
            }
        }

        public RibbonPageCategory GetRibbonPageCategory()
        {
            //Создать контекст дизайнера
            var category = (RibbonPageCategory)Resources["RibbonPageCategory"];
            // The category comes from the control's resources, so every call returns the same
            // instance; its DataContext is the viewer so its ribbon commands bind to it.
            category.DataContext = Viewer;
            return category;
        }

        public Action<bool, RefreshFormDb> GetRefreshAction()
        {
            return Refresh;
        }

        private void DalritorPrintPreviewControl_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (ViewModel != null)
            {
                // Keeps the view model's refresh command pointing at this control's command; a
                // null or non-matching DataContext is skipped.
                ViewModel.RefreshCommand = RefreshCommand;
            }
        }
    }
}
