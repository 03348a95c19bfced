using DevExpress.Xpf.Core.Native;
using System;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.ImportExport;
using Dalritor.Wpf.Controls.Printing;
using System.Windows;

namespace Dalritor.Wpf.Controls.Grid
{
    /// <summary>
    /// DalritorCommonGridViewModel
    /// </summary>
    public abstract class DalritorCommonGridViewModel : ViewModelBase, ICurrentDataProvider
    {
        /// <summary>
        /// DalritorCommonGridViewModel
        /// </summary>
        protected DalritorCommonGridViewModel(IWpfContextMenuService contextMenuService, ISecurityService securityService, IUIApplicationService uiApplicationService, IConfigurationService configurationService)
        {
            ContextMenuService = contextMenuService;
            UIApplicationService = uiApplicationService;
            ConfigurationService = configurationService;
            // One preview command instance is shared by every execution of ExportListCommand and
            // always receives this view model.
            var gridExportCommand = new ShowGridPreviewCommand();
            ExportListCommand = new RelayCommand(() =>
            {
                gridExportCommand.Execute(this);
            });
        }

        /// <summary>
        /// ContextMenuService
        /// </summary>
        public IWpfContextMenuService ContextMenuService { get; }
        /// <summary>
        /// UIApplicationService
        /// </summary>
        public IUIApplicationService UIApplicationService { get; }
        /// <summary>
        /// ConfigurationService
        /// </summary>
        public IConfigurationService ConfigurationService { get; }
        /// <summary>
        /// Событие при изменении данных
        /// </summary>
        public event Action CurrentDataChanged;
        /// <summary>
        /// При изменении данных
        /// </summary>
        public void OnCurrentDataChanged()
        {
            // Raised when the bound grid gains keyboard focus, provided AllowSetCurrentData is
            // true.
            CurrentDataChanged?.Invoke();
        }

        /// <summary>
        /// Разрешено ли устанавливать текущие данные
        /// </summary>
        public bool AllowSetCurrentData { get; set; } = true;
        /// <summary>
        /// Разрешено ли контекстное меню
        /// </summary>
        public bool AllowContextMenu { get; set; } = true;
        /// <summary>
        /// Получить текущие данные
        /// </summary>
        /// <returns></returns>
        public abstract CurrentDataObject GetCurrentDataObject();

        #region Export list
        private Action _exportList;

        /// <summary>
        /// Экспорт списка
        /// </summary>
        public void ExportList()
        {
            // The action is supplied by the grid when its DataContext changes. Until a grid is
            // bound, calling this throws.
            if (_exportList != null)
            {
                _exportList?.Invoke();
            }
            else
            {
                // ReSharper disable once NotResolvedInText
                throw new ApplicationException("Невозможно выполнить экспорт.");
            }
        }

        /// <summary>
        /// SetExportListAction
        /// </summary>
        public void SetExportListAction(Action showPreview)
        {
            // A later grid binding replaces the earlier action, so export follows the most
            // recently bound grid.
            _exportList = showPreview;
        }

        /// <summary>
        /// Комманда экспорта списка
        /// </summary>
        public RelayCommand ExportListCommand { get; set; }

        #endregion

    }
}
