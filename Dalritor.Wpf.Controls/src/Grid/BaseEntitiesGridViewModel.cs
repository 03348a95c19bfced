using Dalritor.Wpf.Controls.Controls;
using Dalritor.Core.DataStruct;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.Security;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Grid;
using Dalritor.Core;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.DataStruct;
using Dalritor.Wpf.Controls.Core;
using CommandName = Dalritor.Wpf.Controls.CommandName;

namespace Dalritor.Wpf.Controls.Grid
{
    /// <summary>
    /// Базовый класс для Grid всех сущностей
    /// </summary>
    public abstract class BaseEntitiesGridViewModel : DalritorCommonGridViewModel, IRefreshableControl, ICommandsControlViewModel
    {
        /// <summary>
        /// Set by the view through SetRefreshView; until then RefreshView does nothing.
        /// </summary>
        private System.Action _refreshView;
        private System.Action _applyBestFit;
        private bool _hasAnyAttemptLoadEmptyGrid;
        private bool _isReadOnly;
        /// <summary>
        /// A single instance for the object's lifetime; the constructor subscribes to its changes,
        /// so it must never be replaced.
        /// </summary>
        public LockableObservableList<EntityViewModel> SelectedItems { get; } = new LockableObservableList<EntityViewModel>();
        public Dictionary<string, string> ColumnFilters { get; } = new Dictionary<string, string>();
        public Dictionary<string, SortDirection> ColumnSorts { get; } = new Dictionary<string, SortDirection>();
        public abstract IList<EntityViewModel> ItemsSource { get; }
        public abstract bool IsLoading { get; set; }
        /// <summary>
        /// Настройки ListView для форматирования, а также результирующего SELECT запроса
        /// </summary>
        public abstract ListViewSettings ListViewSettings { get; }
        public abstract EntityType EntityType { get; }

        public IEntitiesRepository<IEntity> EntityRepository { get; protected set; }
        public IRefreshableControl ParentControl { get; }
        public IAppCommandProvider CommandProvider { get; set; }
        /// <summary>
        /// Делегат для обновления родительской вкладки
        /// </summary>
        public System.Action<bool, RefreshFormDb> ParentRefreshAction { get; }
        public RelayCommand RefreshCommand { get; }
        /// <summary>
        /// По флагу понятно, что лист пуст не из-за какой-то ошибки, а из-за того, что не было попыток загрузить данные в лист
        /// </summary>
        public bool HasAnyAttemptLoadEmptyGrid
        {
            get { return this._hasAnyAttemptLoadEmptyGrid; }
            set { SetPropertyValue(ref _hasAnyAttemptLoadEmptyGrid,value, nameof(HasAnyAttemptLoadEmptyGrid)); }
        }
        // Для получения из элементов вложенной иерархии содержимого родительской вкладки
        public System.Action<bool, RefreshFormDb> GetRefreshAction()
        {
            // The method group is bound to this instance, so child controls refresh this exact
            // list.
            return Refresh;
        }

        /// <summary>
        /// Разворачивание всех групп
        /// </summary>
        public RelayCommand ExpandCommand { get; set; }
        /// <summary>
        /// Сворачивание всех групп
        /// </summary>
        public RelayCommand CollapseCommand { get; set; }
        private Dictionary<string,RelayCommand> _additionalCommands = new Dictionary<string, RelayCommand>();

        protected BaseEntitiesGridViewModel(IEntitiesRepository<IEntity> entityRepository, IRefreshableControl parentControl, ISecurityService securityService, IAppCommandProvider commandProvider,
            IWpfContextMenuService contextMenuService, IUIApplicationService uiApplicationService, IConfigurationService configurationService)
            : base(contextMenuService, securityService, uiApplicationService, configurationService)
        {
            EntityRepository = entityRepository;
            ParentControl = parentControl;
            // Captured once, at construction. It is null when there is no parent, and later
            // changes on the parent are not picked up.
            ParentRefreshAction = ParentControl?.GetRefreshAction();
            CommandProvider = commandProvider;
            SelectedItems.CollectionChanged += SelectedItems_CollectionChanged;

            // entityRepository is dereferenced here, so it must not be null. Row selection is
            // turned off when the list view, or any of its properties, allows cell merging.
            if (entityRepository.ListViewFormSettingsProvider.ListViewSettings?.View is ListView lv &&
                (lv.AllowCellMerge || lv.Properties.Any(p => p.AllowCellMerge)))
                SelectionMode = MultiSelectMode.None;
            else
                SelectionMode = MultiSelectMode.Row;

            // The button refreshes only this list, from the database, and leaves the parent alone.
            RefreshCommand = new RelayCommand(() => Refresh(false, RefreshFormDb.Yes));
        }

        private MultiSelectMode _selectionMode = MultiSelectMode.Row;
        public MultiSelectMode SelectionMode
        {
            get { return this._selectionMode; }
            set { SetPropertyValue(ref _selectionMode, value, nameof(SelectionMode)); }
        }

        /// <summary>
        /// Признак, можно ли редактировать данные (наличие кнопки сохранить)
        /// </summary>
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set
            {
                // Runs only on a real change, because IsReadOnly is copied into the data context
                // that OnCurrentDataChanged republishes.
                if (SetPropertyValue(ref _isReadOnly, value, nameof(IsReadOnly)))
                    OnCurrentDataChanged();
            }
        }

        public IEnumerable<IEntity> GetRefreshableEntities()
        {
            // Returns an empty array, never null, when there is no parent.
            return ParentControl != null ? ParentControl.GetRefreshableEntities() : new IEntity[] { };
        }

        /// <summary>
        /// Обновление списка
        /// </summary>
        /// <param name="refreshParent">Обновить родительский объект</param>
        /// <param name="refreshFromDb"></param>
        public abstract void Refresh(bool refreshParent = true, RefreshFormDb refreshFromDb = RefreshFormDb.No);

        /// <summary>
        /// Установка выделения в список
        /// </summary>
        /// <param name="selection"></param>
        public virtual void SelectItems(IEnumerable<IEntity> selection)
        {
            // The old selection is cleared first, so a null selection leaves nothing selected.
            SelectedItems.Clear();
            if (selection == null) return;
            // Entities are matched by IEntity equality. Entities missing from ItemsSource are
            // dropped, duplicates collapse into one, and the order follows ItemsSource.
            var selectionHashSet = new HashSet<IEntity>(selection);
            SelectedItems.AddRange(ItemsSource.Where(entityViewModel => selectionHashSet.Contains(entityViewModel.Entity)));
        }

        private void SelectedItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Selection changes are published only while current data may be set.
            if (AllowSetCurrentData)
                OnCurrentDataChanged();
        }

        public void SetRefreshView(System.Action refreshView)
        {
            this._refreshView = refreshView;
        }

        public void RefreshView()
        {
            _refreshView?.Invoke();
        }

        public void SetApplyBestFit(System.Action applyBestFit)
        {
            this._applyBestFit = applyBestFit;
        }
        /// <summary>
        /// По хорошему этого ApplyBestFit вообще не должно быть в VM, но в апи нет возможности (или я не нашел) указать, 
        /// что ширину колонок нужно изменить исходя из данных в таблице, а не fix 100. 
        /// Кроме как самому пробежаться по всем записям, выбить максимальную длину строки, а по маске получить из нее
        /// количество символов. 
        /// </summary>
        public void ApplyBestFit()
        {
            _applyBestFit?.Invoke();
        }

        public void SetAdditionalCommands(Dictionary<string, RelayCommand> additionalCommands)
        {
            // Replaces the previous set rather than merging with it. The change shows up on the
            // next GetAllCommands call.
            _additionalCommands = additionalCommands;
        }

        public Dictionary<string, RelayCommand> GetAllCommands()
        {
            // A new dictionary is built on every call. Expand and Collapse stay null unless a
            // subclass assigns them.
            var result = new Dictionary<string, RelayCommand>
            {
                {CommandName.Expand.ToString(), ExpandCommand},
                {CommandName.Collapse.ToString(), CollapseCommand},
                {CommandName.Refresh.ToString(), RefreshCommand},
                {CommandName.ExportList.ToString(),ExportListCommand}
            };
           result.AddRange(_additionalCommands);
            return result;
        }

        public override CurrentDataObject GetCurrentDataObject()
        {
            if (!AllowSetCurrentData)
                return null;

            // null, not an empty sequence, when no rows are selected.
            IEnumerable<IEntity> selectedEntities = SelectedItems.Any() ?
                SelectedItems.Select(model => model.Entity) : null;
            var dataContext = new EntityListDataContext(EntityRepository, selectedEntities)
            {
                IsReadOnly = IsReadOnly
            };
            return new CurrentDataObject(dataContext);
        }

        public string ControlId { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Признак видимости панели настроек списка
        /// </summary>
        private bool _settingsPanelVisible;
        public bool SettingsPanelVisible
        {
            get { return _settingsPanelVisible; }
            set { SetPropertyValue(ref _settingsPanelVisible, value, nameof(SettingsPanelVisible)); }
        }
        /// <summary>
        /// Надо ли загружать данные сразу при открытии грида
        /// </summary>
        public bool LoadManually { get; set; }
        /// <summary>
        /// Строковое представление максимального возможного кол-ва записей отображаемых грид (0 - неограничено)
        /// </summary>
        private string _maxCountStr;

        /// <summary>
        /// Строковое представление максимального возможного кол-ва записей отображаемых грид (0 - неограничено)
        /// </summary>
        public string MaxCountStr
        {
            get { return _maxCountStr; }
            // The header text is computed from this value, so its change is raised as well.
            set { SetPropertyValue(ref _maxCountStr, value, nameof(MaxCountStr), nameof(SettingsPanelHeaderText)); }
        }
        /// <summary>
        /// Максимальное возможное кол-вo записей отображаемых грид (0 - неограничено)
        /// </summary>
        public int? MaxCount
        {
            // null whenever the text is not an integer. For example, "500" gives 500, "0" gives 0
            // (unlimited), and "" or "abc" give null.
            get { return Int32.TryParse(MaxCountStr, out var result) ? result : (int?)null; }
        }
        /// <summary>
        /// Заголовок панели настроек грида
        /// </summary>
        public string SettingsPanelHeaderText
        {
            get
            {
                // Shows the raw text as typed, not the parsed MaxCount.
                return $"Настройки списка (отображать записей: {MaxCountStr})";
            }
        }
        /// <summary>
        /// Значение фильра полнотекстового поиска
        /// </summary>
        public string FullSearchFilter { get; set; }
    }
}
