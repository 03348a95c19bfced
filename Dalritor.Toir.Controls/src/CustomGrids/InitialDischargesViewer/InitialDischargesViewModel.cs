/*
 * View model of a grid that shows DannieRuchnie records per BaseRealToirObject and per date.
 * Refresh asks the controller for a model and copies its per-object records into
 * _initialDischarges and its objects into ToirObjects, then selects the first object. The
 * SelectedToirObject setter fills DatesOfDischarges and selects the latest date, and the
 * SelectedDate setter fills ItemsSource with wrapped records for that day. Edit goes through the
 * aircraft commands and delete through the entity manager, and both end in a reload from the
 * database. Only the filtered constructor loads data and reads the edit right.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Grid;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities;
using Dalritor.Toir.Entities.Commands;
using Dalritor.Toir.Entities.Controllers.InitialDischargeViewer;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Models.InitialDischargesViewer;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Grid;

namespace Dalritor.Toir.Controls.CustomGrids.InitialDischargesViewer
{
    public class InitialDischargesViewModel : DalritorCommonGridViewModel, ICommandsControlViewModel
    {
        #region Поля

        private readonly IGuiAircraftCommands _guiAircraftCommands;
        
        private readonly IUIEntityManager _uiEntityManager;
        
        private readonly IEntityRepositoryFactory _entityRepositoryFactory;

        /// <summary>
        /// Контроллер
        /// </summary>
        private readonly IInitialDischargeViewerController _initialDischargeViewerController;

        /// <summary>
        /// Фильтр для Начальных наработок
        /// </summary>
        private readonly Expression _filter;

        /// <summary>
        /// Cache of records per object, filled by Refresh; the SelectedToirObject and SelectedDate
        /// setters read only from it and never call the controller.
        /// </summary>
        private readonly Dictionary<BaseRealToirObject, DannieRuchnie[]> _initialDischarges;

        /// <summary>
        /// Права редактирования
        /// </summary>
        private readonly bool _isEditInitialDischargesSecurityAllowed;

        private BaseRealToirObject _selectedToirObject;

        private DateTime? _selectedDate;
        #endregion // поля

        public IUIApplicationService UiApplicationService { get; private set; }
        public ObservableList<InitialDischargeViewModel> ItemsSource { get; } = new ObservableList<InitialDischargeViewModel>();

        #region Конструктор


        /// <summary>
        /// Sets up collections and commands but loads nothing; _filter stays null and the edit
        /// right stays false, so Edit and Delete stay disabled unless the filtered constructor
        /// runs.
        /// </summary>
        public InitialDischargesViewModel(
            IGuiAircraftCommands guiAircraftCommands,
            IUIApplicationService uiApplicationService,
            ISecurityService securityService,
            IInitialDischargeViewerController initialDischargeViewerController,
            IUIEntityManager uiEntityManager,
            IWpfContextMenuService contextMenuService,
            IEntityRepositoryFactory entityRepositoryFactory,
            IConfigurationService configurationService)
            : base(contextMenuService, securityService, uiApplicationService, configurationService)
        {
            _guiAircraftCommands = guiAircraftCommands;
            _initialDischargeViewerController = initialDischargeViewerController;
            _uiEntityManager = uiEntityManager;
            _entityRepositoryFactory = entityRepositoryFactory;
            UiApplicationService = uiApplicationService;
            ToirObjects = new ObservableList<BaseRealToirObject>(1);
            DatesOfDischarges = new ObservableList<DateTime>();
            _initialDischarges = new Dictionary<BaseRealToirObject, DannieRuchnie[]>();
            // Edit and Delete share one enable condition: an object is selected and the user holds
            // the edit right.
            EditCommand = new RelayCommand(DoEdit, () => IsEditButtonEnabled);
            RefreshCommand = new RelayCommand(DoRefreshFromDb);
            DeleteCommand = new RelayCommand(DoDelete, () => IsEditButtonEnabled);
        }

        public InitialDischargesViewModel(
            Expression filter,
            IGuiAircraftCommands guiAircraftCommands,
            IUIApplicationService uiApplicationService,
            ISecurityService securityService,
            IInitialDischargeViewerController initialDischargeViewerController,
            IUIEntityManager uiEntityManager,
            IWpfContextMenuService wpfContextMenuService,
            IEntityRepositoryFactory entityRepositoryFactory,
            IConfigurationService configurationService)
            : this(guiAircraftCommands, uiApplicationService, securityService, initialDischargeViewerController, uiEntityManager, wpfContextMenuService, entityRepositoryFactory, configurationService)
        {
            _filter = filter;
            // The right is read once here; Refresh does not check it again.
            _isEditInitialDischargesSecurityAllowed = securityService.IsSecurityAllowed(SecurityObjects.EditInitialDischargesSO, SecurityRightTypes.Edit);
            // The first load passes false for fromDb; the refresh command and the reloads after
            // edit and delete pass true.
            Refresh(false);
        }

        #endregion // конструктор

        #region property

        public bool IsMoreThenOneToirObject => ToirObjects.Count > 1;

        /// <summary>
        /// Список объектов ТОиР
        /// </summary>
        public ObservableList<BaseRealToirObject> ToirObjects { get; }

        /// <summary>
        /// Выбранный объект ТОиР
        /// </summary>
        public BaseRealToirObject SelectedToirObject
        {
            get { return _selectedToirObject; }
            set
            {
                _selectedToirObject = value;
                OnPropertyChanged(nameof(SelectedToirObject));
                // Clearing the dates leaves SelectedDate as it is, so ItemsSource keeps its rows
                // until SelectedDate is set again.
                if (value == null)
                {
                    DatesOfDischarges.Clear();
                    return;
                }
                // The indexer throws unless value is a key of _initialDischarges; dates are
                // distinct calendar days in ascending order, so LastOrDefault picks the latest,
                // and for an object with no records it yields default(DateTime), which matches no
                // record and leaves ItemsSource empty.
                DatesOfDischarges.ReplaceContents(_initialDischarges[value].Select(d => d.DateTime.Date).Distinct().OrderBy(d => d));
                SelectedDate = DatesOfDischarges.LastOrDefault();
            }
        }

        public ObservableList<DateTime> DatesOfDischarges { get; }

        /// <summary>
        /// Выбранная дата
        /// </summary>
        public DateTime? SelectedDate
        {
            get { return _selectedDate; }
            set
            {
                _selectedDate = value;
                OnPropertyChanged(nameof(SelectedDate));
                if (!value.HasValue || _selectedToirObject == null)
                {
                    ItemsSource.Clear();
                    return;
                }
                // Keeps only records from the selected calendar day; rows are ordered by the
                // counter class's Poryadok when that class is a SpravochnikVidovSchetchikov and by
                // counter name otherwise, and both keys are compared as strings.
                IOrderedEnumerable<DannieRuchnie> discharges = from d in _initialDischarges[_selectedToirObject]
                                                               where d.DateTime.Date == value
                                                               orderby d.Schetchik.CounterClass is SpravochnikVidovSchetchikov
                                                                           ? ((SpravochnikVidovSchetchikov)d.Schetchik.CounterClass).Poryadok.ToString()
                                                                           : d.Schetchik.Name
                                                               select d;
                // Every refill creates new wrappers, so an earlier SelectedItem no longer refers
                // to a row in the list.
                ItemsSource.ReplaceContents(discharges.Select(d => new InitialDischargeViewModel(d)));
            }
        }

        private InitialDischargeViewModel _selectedItem;
        public InitialDischargeViewModel SelectedItem
        {
            get { return _selectedItem; }
            // Listeners of the current data are notified only when SetPropertyValue returns true.
            set { if (SetPropertyValue(ref _selectedItem, value, nameof(SelectedItem))) OnCurrentDataChanged(); }
        }

        /// <summary>
        /// Доступность кнопок редактирования/удаления
        /// </summary>
        public bool IsEditButtonEnabled
        {
            get { return _selectedToirObject != null && _isEditInitialDischargesSecurityAllowed; }
        }

        #endregion // property

        public RelayCommand EditCommand { get; }
        public RelayCommand RefreshCommand { get; }
        public RelayCommand DeleteCommand { get; }

        #region Методы

        /// <summary>
        /// Bound to RefreshCommand; reloads from the database and keeps the selected date if it
        /// still exists for the first object.
        /// </summary>
        public void DoRefreshFromDb()
        {
            Refresh(true);
        }

        #region Интерфейс ICommandsControlViewModel

        /// <summary>
        /// Удалить начальные наработки
        /// </summary>
        public void DoDelete()
        {
            // Deletes every record shown for the selected date, not just SelectedItem, and only
            // after the user answers Yes; the reload that follows resets the selection.
            if (UiApplicationService.ShowMessageDialog("Будут удалены все начальные наработки на выбранную дату. Продолжить?", "Удаление", ButtonsType.YesNo) == DalritorDialogResult.Yes)
            {
                _uiEntityManager.DeleteEntities(ItemsSource.Select(vm => vm.Entity));
                Refresh(true);
            }
        }

        /// <summary>
        /// Редактирование начальных наработок
        /// </summary>
        public void DoEdit()
        {
            // The latest movement history is passed only when the object is a
            // BaseElementOfRealToirObjectStructure, otherwise null; the grid reloads only when the
            // edit command returns true.
            if (_guiAircraftCommands.EditInitialDischarges(_selectedToirObject, (_selectedToirObject as BaseElementOfRealToirObjectStructure)?.GetLatestMovementHistory(), _selectedDate))
            {
                Refresh(true);
            }
        }

        #endregion Интерфейс ICommandsControlViewModel

        private void Refresh(bool fromDb)
        {
            // Saved first, because assigning SelectedToirObject below resets the date to that
            // object's latest one.
            DateTime? formerSelectedDate = _selectedDate;

            //загружаем списки
            _initialDischarges.Clear();
            var model = _initialDischargeViewerController.GetInitialDischargesViewerModel(_filter, fromDb);
            foreach (KeyValuePair<BaseRealToirObject, IEnumerable<DannieRuchnie>> initialDischarge in model.InitialDischarges)
            {
                // Each sequence is turned into an array so the setters can enumerate it many times
                // without going back to the model.
                _initialDischarges[initialDischarge.Key] = initialDischarge.Value.ToArray();
            }
            ToirObjects.ReplaceContents(model.ToirObjects);
            // The previously selected object is not restored; the first object is selected, or
            // null when the model has none.
            SelectedToirObject = ToirObjects.FirstOrDefault();
            // The old date is restored only if the newly selected object still has records on that
            // day.
            if (formerSelectedDate.HasValue && DatesOfDischarges.Contains(formerSelectedDate.Value))
            {
                SelectedDate = formerSelectedDate;
            }
        }
        #region Интерфейс ICommandsControlViewModel

        public override CurrentDataObject GetCurrentDataObject()
        {
            EntityType entityType = _initialDischargeViewerController.InitialDischargeEntityType;
            // The data context covers every row in the grid and marks the selected one as current,
            // or none when nothing is selected.
            Entities.FlexibleResource.DannieRuchnie[] entities = SelectedItem != null ? new[] { SelectedItem.Entity } : null;

            return new CurrentDataObject(new EntityListDataContext(_entityRepositoryFactory.GetListEntitiesRepositoryWithDefaultSettings<IEntity>(ItemsSource.Select(c => c.Entity), entityType), entities));
        }

        /// <summary>
        /// ExportListCommand comes from the base class; the keys are the CommandName members as
        /// text.
        /// </summary>
        public Dictionary<string, RelayCommand> GetAllCommands()
        {
            return new Dictionary<string, RelayCommand>
            {
                { CommandName.Edit.ToString(), EditCommand },
                { CommandName.Delete.ToString(), DeleteCommand },
                { CommandName.ExportList.ToString(), ExportListCommand },
                { CommandName.Refresh.ToString(), RefreshCommand }
            };
        }

        #endregion // Интерфейс ICommandsControlViewModel

        #endregion // методы
    }
}
