/*
 * View model for the actual working time form, which fills a main grid and a guarantee grid from a
 * model that the controller builds for one object. The full constructor chains to the service
 * constructor and then loads data at once. Refresh replaces the contents of both collections in
 * place and updates the title and the guarantee-block flag. The form's command table exposes
 * refresh and list export, and the current data object is an empty list of one fixed entity type.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Security;
using Dalritor.Toir.Controls.Properties;
using Dalritor.Toir.Entities.Controllers;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Grid;

namespace Dalritor.Toir.Controls.CustomGrids.ShowActualWorkingTimeRuntimeViewer
{
    /// <summary>
    /// Вью модель формы просмотра актуальных данных.
    /// </summary>
    public class ShowActualWorkingTimeViewModel : DalritorCommonGridViewModel, ICommandsControlViewModel
    {
        /// <summary>
        /// These fields are assigned only by the full constructor, so they stay null for
        /// design-time instances.
        /// </summary>
        private readonly BaseRealToirObject _aiki;
        private readonly IShowActualWorkingTimeController _showActualWorkingTimeController;

        private readonly IDataStructService _dataStructService;
        private readonly IEntityRepositoryFactory _entityRepositoryFactory;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public ShowActualWorkingTimeViewModel(
            IWpfContextMenuService contextMenuService,
            IDataStructService dataStructService,
            IEntityRepositoryFactory entityRepositoryFactory,
            ISecurityService securityService,
            IUIApplicationService uiApplicationService,
            IConfigurationService configurationService) : base(contextMenuService, securityService, uiApplicationService, configurationService)
        {
            _dataStructService = dataStructService;
            _entityRepositoryFactory = entityRepositoryFactory;

            // A placeholder title that stays in place until Refresh sets the real one.
            Title = string.Format(Resources.ShowActualWorkingTimeForm_Title, "НАЗВАНИЕ АиКИ");

            // The lambda reads the fields when it runs, not when it is created. It therefore sees
            // the object and controller that the full constructor assigns after this constructor
            // returns.
            RefreshCommand = new RelayCommand(() => { Refresh(_aiki, _showActualWorkingTimeController); });
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        public ShowActualWorkingTimeViewModel(
            BaseRealToirObject aiki,
            IShowActualWorkingTimeController showActualWorkingTimeController,
            IWpfContextMenuService contextMenuService,
            IDataStructService dataStructService,
            IEntityRepositoryFactory entityRepositoryFactory,
            ISecurityService securityService,
            IUIApplicationService uiApplicationService,
            IConfigurationService configurationService) : this(
                contextMenuService,
                dataStructService,
                entityRepositoryFactory,
                securityService,
                uiApplicationService,
                configurationService)
        {
            _aiki = aiki;
            _showActualWorkingTimeController = showActualWorkingTimeController;

            // Data is loaded during construction, so ItemsSource, GuaranteedItemsSource and Title
            // are populated before the viewer reads Title.
            Refresh(aiki, showActualWorkingTimeController);
        }

        private void Refresh(BaseRealToirObject aiki, IShowActualWorkingTimeController showActualWorkingTimeController)
        {
            var model = showActualWorkingTimeController.GetModel(aiki);

            // This flag comes from the controller's model and tells the UI whether to show the
            // guarantee block.
            ShowGuaranteeData = model.DisplayGuaranteeData;

            // With a null object, the title reads "Unknown" instead of the object's text.
            Title = string.Format(
                Resources.ShowActualWorkingTimeForm_Title,
                aiki?.ToString() ?? "Unknown");

            // Both collections are cleared and refilled rather than replaced. Bindings keep the
            // same instances, and each refresh shows only the latest model's rows.
            ItemsSource.Clear();
            GuaranteedItemsSource.Clear();
            foreach (var actualWorkingTimeModel in model.MainGridSource)
            {
                ItemsSource.Add(new ActualWorkingTimeWithResourcesViewModel(actualWorkingTimeModel));
            }
            foreach (var actualWorkingTimeModel in model.GuaranteeGridSource)
            {
                GuaranteedItemsSource.Add(new ActualWorkingTimeWithResourcesViewModel(actualWorkingTimeModel));
            }
        }

        /// <summary>
        /// Команда обновления формы.
        /// </summary>
        public RelayCommand RefreshCommand { get; set; }

        /// <summary>
        /// Источник данных для таблицы.
        /// </summary>
        public ObservableCollection<ActualWorkingTimeWithResourcesViewModel> ItemsSource { get; } =
            new ObservableCollection<ActualWorkingTimeWithResourcesViewModel>();

        /// <summary>
        /// Источник данных для таблицы с гарантией.
        /// </summary>
        public ObservableCollection<ActualWorkingTimeWithResourcesViewModel> GuaranteedItemsSource { get; } =
            new ObservableCollection<ActualWorkingTimeWithResourcesViewModel>();

        /// <summary>
        /// Заголовок формы.
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// Свойство, определяющее нужно ли в интерфейсе показывать блок с данными по гарантиям.
        /// </summary>
        public bool ShowGuaranteeData { get; private set; }

        /// <summary>
        /// Возвращает текущий объект данных.
        /// </summary>
        /// <returns></returns>
        public override CurrentDataObject GetCurrentDataObject()
        {
            // Builds a repository holding no entities, with default settings for the entity type
            // looked up by name in the current data structure model. The returned data object
            // therefore describes that type but carries no items.
            var dataStructModel = _dataStructService.GetModel();
            var collection = _entityRepositoryFactory.GetListEntitiesRepositoryWithDefaultSettings(
                Enumerable.Empty<IEntity>(),
                dataStructModel.GetEntityType("Dannie_aktualjnie"));

            var entityListDataContext = new EntityListDataContext(collection, null);

            return new CurrentDataObject(entityListDataContext);
        }

        /// <summary>
        /// Словарь доступных команд.
        /// </summary>
        public Dictionary<string, RelayCommand> GetAllCommands()
        {
            // Keys are the command names as strings. ExportListCommand comes from the base grid
            // view model, and RefreshCommand is the one set in the constructor.
            return new Dictionary<string, RelayCommand>
            {
                { CommandName.ExportList.ToString(), ExportListCommand },
                { CommandName.Refresh.ToString(), RefreshCommand }
            };
        }
    }
}
