/*
 * Fills a grid with entities from a repository, either by observing a collection that loads in the
 * background or by fetching every entity at once through the UI entity manager. Each entity is
 * wrapped in an EntityViewModel and kept in an ObservableList that the grid reads through
 * ItemsSource. In the background path, OnNext appends newly loaded rows while the grid is visible,
 * and OnCompleted appends the rest, ends loading, replays any pending selection and puts the row
 * count in the control title. These callbacks run on the WPF dispatcher and take the same lock as
 * the constructor, Load and Refresh, so rows are replaced or appended one batch at a time. An
 * optional detail grid is built from the view's DetailView settings, and its selection feeds
 * GetCurrentDataObject.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.Extensions;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Properties;
using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;

namespace Dalritor.Wpf.Controls.Grid {
    /// <summary>
    /// The class observes the background collection itself; Dispose only drops that subscription.
    /// </summary>
    public class SimpleEntitiesGridViewModel : BaseEntitiesGridViewModel, IObserver<IEnumerable<EntityResult>>, IDisposable, IDeferredLoadControlModel {
        /// <summary>
        /// The background collection being observed. It is null after a synchronous load and after
        /// OnCompleted, and the queued dispatcher callbacks check for null so they ignore
        /// notifications from a collection that is no longer current.
        /// </summary>
        private IEntityAsyncCollection<EntityResult> _entityCollection;
        private SimpleEntitiesGridViewModel _currentDetailGridViewModel;
        /// <summary>
        /// Although readonly, the constructor sets it to false when the repository returns no
        /// background collection or throws EntityManagerAsyncCollectionLoadingException, so every
        /// later Load goes straight to the synchronous path.
        /// </summary>
        private readonly bool _isAsync;
        private readonly IRuntimePropertyInfo _displayProperty;
        private readonly IRuntimePropertyInfo _parentProperty;
        protected readonly IConfigurationService ConfigurationService;
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IEntitiesGridFactory _entitiesGridFactory;
        private readonly IEntityRepositoryFactory _entityRepositoryFactory;
        private readonly IUIEntityManager _uiEntityManager;
        private ObservableList<EntityViewModel> _itemsSource;
        /// <summary>
        /// The token returned by the last Subscribe call; Unsubscribe disposes it.
        /// </summary>
        private IDisposable _unsubscriber;
        private bool _isLoading;
        /// <summary>
        /// Guards _entityCollection and _itemsSource between the constructor, Load, Refresh and the
        /// dispatcher callbacks.
        /// </summary>
        private readonly object _forLock = new object();
        /// <summary>
        /// While false, OnNext appends nothing; the backlog is added later by OnCompleted or by
        /// SetVisibleToUser.
        /// </summary>
        private bool _isVisibleToUser;
        private EntityViewModel _currentItem;
        /// <summary>
        /// Holds a selection requested while IsLoading is true, so OnCompleted can apply it once
        /// the rows exist.
        /// </summary>
        private readonly List<IEntity> _initialSelect = new List<IEntity>();
        private string _errorMessage;

        public event EventHandler CurrentChanged;

        /// <summary>
        /// The current item travels in DataEventArgs, so handlers must cast the plain EventArgs to
        /// read it.
        /// </summary>
        protected void OnCurrentChanged() {
            CurrentChanged?.Invoke(this, new DataEventArgs<EntityViewModel>(CurrentItem));
        }

        public ISqlAdapter Adapter { get; }

        public IExpressionEvaluator ExpressionEvaluator { get; set; }

        /// <summary>
        /// Tries a background load only when isAsync and load are both true and the repository
        /// supports it; otherwise, or when that attempt yields nothing, it loads synchronously when
        /// load is true and leaves an empty, unloaded list when it is false.
        /// </summary>
        public SimpleEntitiesGridViewModel(IEntitiesRepository<IEntity> entityRepository, bool isAsync, bool load, IRuntimePropertyInfo displayProperty,
            IRuntimePropertyInfo parentProperty, IRefreshableControl parentControl, ISqlAdapter sqlAdapter, IExpressionEvaluator expressionEvaluator,
            IConfigurationService configurationService, IUIApplicationService uiApplicationService, ISecurityService securityService,
            IAppCommandProvider appCommandProvider, IEntitiesGridFactory entitiesGridFactory, IWpfContextMenuService contextMenuService,
            IEntityRepositoryFactory entityRepositoryFactory, IUIEntityManager uiEntityManager)
            : base(entityRepository, parentControl, securityService,appCommandProvider, contextMenuService,
                uiApplicationService, configurationService) {
            Adapter = sqlAdapter;
            ExpressionEvaluator = expressionEvaluator;
            ConfigurationService = configurationService;
            _uiApplicationService = uiApplicationService;
            _entitiesGridFactory = entitiesGridFactory;
            _entityRepositoryFactory = entityRepositoryFactory;
            _uiEntityManager = uiEntityManager;

            EntityType = entityRepository.Settings.CollectionItemEntityType;
            _isAsync = isAsync;
            _displayProperty = displayProperty;
            // Without an explicit parent property, the final property info of the view's parent
            // property is used; a null anywhere in that chain leaves it null.
            _parentProperty = parentProperty ?? entityRepository.ListViewFormSettingsProvider.ListViewSettings?.View?.ParentPropertyInfo?.GetFinalPropertyInfo();
            // Built before loading, so the detail grid exists even when loading fails or returns
            // early.
            CreateDetailViewModel();
            lock (_forLock) {
                if (isAsync && entityRepository.SupportAsync && load) {
                    try {
                        _entityCollection = entityRepository.GetEntityAsyncCollection();
                        if (_entityCollection != null) {
                            Subscribe(_entityCollection);
                            // Seeds the rows with what the collection has already loaded. OnNext
                            // and OnCompleted skip as many entities as _itemsSource holds, so this
                            // list must match the start of the collection.
                            _itemsSource = new ObservableList<EntityViewModel>(_entityCollection.GetLoadedEntities().Select(ec => new EntityViewModel(ec, ListViewSettings?.View, entityRepositoryFactory,
                                _entitiesGridFactory, _displayProperty, _parentProperty)));
                            // IsLoading and Loaded are not set here; OnCompleted sets both when
                            // the collection finishes.
                            return;
                        }
                        else {
                            _isAsync = false;
                        }
                    }
                    catch (EntityManagerAsyncCollectionLoadingException) {
                        // Falls through to the synchronous load below.
                        _isAsync = false;
                    }
                    catch (ArgumentException e) {
                        // The load stops here with the error shown, and _itemsSource stays unset,
                        // which Refresh tolerates.
                        HandleLoadError(e);
                        return;
                    }
                }

                if (load) {
                    string errorMessage;
                    // A null collection or any error message ends the load with the message in
                    // ErrorMessage, and Loaded stays false.
                    var collection = uiEntityManager.GetEntities(entityRepository.GetEntitiesWithExtendedData, null, out errorMessage);
                    if (collection == null || !errorMessage.IsNullOrEmpty()) {
                        ErrorMessage = errorMessage;
                        IsLoading = false;
                        return;
                    }
                    // Records the filter these rows were fetched with, so FilterChanged can
                    // compare it with the repository's current filter.
                    LastFilterApplied = entityRepository.Settings.Filter;
                    _itemsSource = new ObservableList<EntityViewModel>(collection.Select(ec => new EntityViewModel(ec, ListViewSettings?.View, entityRepositoryFactory,
                        _entitiesGridFactory, _displayProperty, _parentProperty)));
                    Loaded = true;
                }
                else {
                    // With Loaded false, the first SetVisibleToUser(true) call starts the load.
                    _itemsSource = new ObservableList<EntityViewModel>();
                    Loaded = false;
                }

                IsLoading = false;
            }
        }

        public SimpleEntitiesGridViewModel DetailViewModel { get; set; }

        public SimpleEntitiesGridViewModel CurrentDetailGridViewModel {
            get => _currentDetailGridViewModel;
            set => SetPropertyValue(ref _currentDetailGridViewModel, value);
        }

        public string ErrorMessage {
            get => _errorMessage;
            set => SetPropertyValue(ref _errorMessage, value);
        }

        /// <summary>
        /// Starts as Expression.Empty, so FilterChanged compares against that until a synchronous
        /// load records a real filter.
        /// </summary>
        public Expression LastFilterApplied { get; set; } = Expression.Empty;

        public bool Loaded { get; private set; }

        /// <summary>
        /// Reloads from the repository without asking it to reread the database.
        /// </summary>
        public void Load() {
            Load(false);
        }

        /// <summary>
        /// Loads the rows again from the repository, the way the constructor does; refreshFromDb
        /// makes the repository reread the records from the database.
        /// </summary>
        private void Load(bool refreshFromDb) {
            // The flag stays on the repository settings as set here until the next Load.
            EntityRepository.Settings.RefreshFromDb = refreshFromDb;
            IsLoading = true;
            lock (_forLock) {
                // Stops notifications from the previous collection. Clearing _entityCollection
                // makes any dispatcher callbacks that were already queued for it return early.
                Unsubscribe();
                _entityCollection = null;
                // Uses _isAsync, which the constructor may already have turned off.
                if (_isAsync && EntityRepository.SupportAsync) {
                    try {
                        _entityCollection = EntityRepository.GetEntityAsyncCollection();
                    }
                    catch (EntityManagerAsyncCollectionLoadingException) {
                        _entityCollection = null;
                    }
                    catch (ArgumentException e) {
                        HandleLoadError(e);
                        return;
                    }
                    if (_entityCollection != null) {
                        Subscribe(_entityCollection);
                        // The list is replaced rather than cleared, so the ItemsSource change has
                        // to be announced. IsLoading stays true until OnCompleted.
                        _itemsSource = new ObservableList<EntityViewModel>(_entityCollection.GetLoadedEntities().Select(ec => new EntityViewModel(ec, ListViewSettings?.View, _entityRepositoryFactory,
                            _entitiesGridFactory, _displayProperty, _parentProperty)));
                        OnPropertyChanged(nameof(ItemsSource));
                        return;
                    }
                }

                string errorMessage;
                var collection = _uiEntityManager.GetEntities(EntityRepository.GetEntitiesWithExtendedData, null, out errorMessage);
                // On failure the previous rows stay in _itemsSource, and only ErrorMessage
                // changes.
                if (collection == null || !errorMessage.IsNullOrEmpty()) {
                    ErrorMessage = errorMessage;
                    IsLoading = false;
                    return;
                }
                LastFilterApplied = EntityRepository.Settings.Filter;
                _itemsSource = new ObservableList<EntityViewModel>(collection.Select(ec => new EntityViewModel(ec, ListViewSettings?.View, _entityRepositoryFactory,
                    _entitiesGridFactory, _displayProperty, _parentProperty)));
                Loaded = true;
                IsLoading = false;
                OnPropertyChanged(nameof(ItemsSource));
            }
        }

        /// <summary>
        /// Hidden grids and grids with LoadManually do nothing. Because Loaded stays false until a
        /// background load completes, becoming visible during a first background load calls Load
        /// again. Once Loaded, a background reload still running is caught up through OnNext, which
        /// appends the rows skipped while the grid was hidden.
        /// </summary>
        public void SetVisibleToUser(bool visible) {
            _isVisibleToUser = visible;
            if (!_isVisibleToUser || LoadManually) {
                return;
            }

            if (!Loaded) {
                Load();
            }
            else if (_isAsync && _entityCollection != null) {
                OnNext(_entityCollection.GetLoadedEntities());
            }
        }

        /// <summary>
        /// ListViewSettings is computed from EntityRepository, so it follows the new repository at
        /// once; with load true the rows are refetched without a database reread.
        /// </summary>
        public void SetEntityRepository(IEntitiesRepository<IEntity> entityRepository, bool load = true) {
            EntityRepository = entityRepository;
            if (load) {
                Load();
            }
        }

        public override IList<EntityViewModel> ItemsSource {
            get {
                return _itemsSource;
            }
        }

        /// <summary>
        /// While loading, the request replaces any earlier pending selection and is applied in
        /// OnCompleted. Otherwise the base class selects the rows, and the first selected row
        /// becomes CurrentItem.
        /// </summary>
        public override void SelectItems(IEnumerable<IEntity> selection) {
            if (IsLoading) {
                _initialSelect.Clear();
                _initialSelect.AddRange(selection);
                return;
            }

            base.SelectItems(selection);
            if (SelectedItems.Any()) {
                CurrentItem = SelectedItems.First();
            }
        }

        private void SelectFirstRow() {
            // Skipped when any view property has a GroupIndex above -1, or when there are no rows.
            if (!(ListViewSettings.View.Properties.Any(p => p.GroupIndex > -1)) && ItemsSource.Any()) {
                SelectItems(new[] {ItemsSource.First().Entity});
            }
        }

        public EntityViewModel CurrentItem {
            get => _currentItem;
            set {
                // A deleted entity is never made current. Rows wrapping that same entity instance
                // (matched by reference) are removed, and CurrentItem and CurrentChanged stay
                // untouched.
                if (value != null && value.Entity.IsDeleted) {
                    ItemsSource.RemoveWhere(vm => ReferenceEquals(vm.Entity, value.Entity));
                    return;
                }
                // CurrentChanged is raised after every assignment that reaches this point,
                // whatever SetPropertyValue decides about equality.
                SetPropertyValue(ref _currentItem, value);
                OnCurrentChanged();
            }
        }

        public void Subscribe(IObservable<IEnumerable<EntityResult>> provider) {
            // A null provider is ignored and the previous token is kept.
            if (provider != null) {
                _unsubscriber = provider.Subscribe(this);
            }
        }

        public virtual void Unsubscribe() {
            _unsubscriber?.Dispose();
        }

        public void Dispose() {
            Unsubscribe();
        }

        /// <summary>
        /// May be called from a loader thread, so the work is posted to the UI dispatcher at
        /// ApplicationIdle. The argument is not used: the loaded entities are read from the
        /// collection and those beyond the current row count are appended. For example, with 250
        /// loaded and 100 shown, Skip(100) adds 150 rows. When hidden, nothing is added and the
        /// count stays put, so a later call picks up the whole backlog.
        /// </summary>
        public void OnNext(IEnumerable<EntityResult> value) {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() => {
                                                                                                           lock (_forLock) {
                                                                                                               if (_entityCollection == null) {
                                                                                                                   return;
                                                                                                               }
                                                                                                               var fabricatedCollectionsToAdd = _entityCollection.GetLoadedEntities().Skip(_itemsSource.Count).ToList();
                                                                                                               if (_isVisibleToUser && fabricatedCollectionsToAdd.Count > 0) {
                                                                                                                   // BeginUpdate and EndUpdate bracket the append so
                                                                                                                   // the rows are added as one batch.
                                                                                                                   _itemsSource.BeginUpdate();
                                                                                                                   _itemsSource.AddRange(fabricatedCollectionsToAdd.Select(av => new EntityViewModel(av,
                                                                                                                            ListViewSettings?.View, _entityRepositoryFactory, _entitiesGridFactory,
                                                                                                                            _displayProperty, _parentProperty)));
                                                                                                                   _itemsSource.EndUpdate();
                                                                                                               }
                                                                                                           }
                                                                                                       }));
        }

        /// <summary>
        /// Runs on the dispatcher like the other callbacks; it clears IsLoading and shows the
        /// error, but leaves the subscription and _entityCollection as they are.
        /// </summary>
        public void OnError(Exception error) {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() => {
                                                                                                           HandleLoadError(error);
                                                                                                       }));
        }

        /// <summary>
        /// Appends the remaining rows whether or not the grid is visible, then finishes the load.
        /// </summary>
        public void OnCompleted() {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() => {
                                                                                                           lock (_forLock) {
                                                                                                               if (_entityCollection == null) {
                                                                                                                   return;
                                                                                                               }
                                                                                                               var fabricatedCollectionsToAdd = _entityCollection.GetLoadedEntities().Skip(_itemsSource.Count).ToList();
                                                                                                               // Cleared before appending, so any callbacks still
                                                                                                               // queued for this collection return early and add no
                                                                                                               // duplicate rows.
                                                                                                               _entityCollection = null;
                                                                                                               if (fabricatedCollectionsToAdd.Count > 0) {
                                                                                                                   _itemsSource.BeginUpdate();
                                                                                                                   _itemsSource.AddRange(
                                                                                                                       fabricatedCollectionsToAdd.Select(
                                                                                                                           av =>
                                                                                                                               new EntityViewModel(av, ListViewSettings?.View, _entityRepositoryFactory,
                                                                                                                                   _entitiesGridFactory, _displayProperty, _parentProperty)));
                                                                                                                   _itemsSource.EndUpdate();
                                                                                                               }

                                                                                                               // IsLoading must be false before the pending
                                                                                                               // selection is replayed; otherwise SelectItems would
                                                                                                               // store it again instead of applying it.
                                                                                                               IsLoading = false;
                                                                                                               Loaded = true;

                                                                                                               OnPropertyChanged(nameof(ItemsSource));
                                                                                                               // The pending selection is applied before automatic
                                                                                                               // selection, so a requested selection keeps the
                                                                                                               // first row from being picked.
                                                                                                               if (_initialSelect.Any()) {
                                                                                                                   SelectItems(_initialSelect);
                                                                                                                   _initialSelect.Clear();
                                                                                                               }

                                                                                                               RefreshView();

                                                                                                               if (ConfigurationService.AutomaticSelectionObjectInList && !SelectedItems.Any()) {
                                                                                                                   SelectFirstRow();
                                                                                                               }

                                                                                                               if (ListViewSettings?.View?.ApplyBestFit == true) {
                                                                                                                   ApplyBestFit();
                                                                                                               }

                                                                                                               // Puts the row count in the title when the control
                                                                                                               // is registered; with 42 rows the title becomes the
                                                                                                               // Title text followed by " (42)".
                                                                                                               if (Title != null && _uiApplicationService.GetWpfControl(ControlId) != null) {
                                                                                                                   _uiApplicationService.RenameControl(ControlId, null, $"{Title} ({_itemsSource.Count})");
                                                                                                               }
                                                                                                           }
                                                                                                       }));
        }

        public override bool IsLoading {
            get => _isLoading;
            set => SetPropertyValue(ref _isLoading, value);
        }

        public override void Refresh(bool refreshParent = true, RefreshFormDb refreshFromDb = RefreshFormDb.No) {
            // Yes and WhenNotChanged both run a full Load with a database reread. Any other value
            // only makes each existing row update its view, under the lock.
            if (refreshFromDb == RefreshFormDb.Yes || refreshFromDb == RefreshFormDb.WhenNotChanged) {
                Load(true);
            }
            else {
                lock (_forLock) {
                    foreach (var e in _itemsSource ?? Enumerable.Empty<EntityViewModel>()) {
                        e.UpdateView();
                    }
                }
            }

            if (refreshParent) {
                // The parent callback receives the same arguments, so the refresh mode passes up
                // the chain.
                ParentRefreshAction?.Invoke(refreshParent, refreshFromDb);
            }
        }

        /// <summary>
        /// Compares the string forms of the two filters and is false when either is null.
        /// </summary>
        public bool FilterChanged => LastFilterApplied != null &&
                                     EntityRepository.Settings.Filter != null &&
                                     LastFilterApplied.ToString() != EntityRepository.Settings.Filter.ToString();

        /// <summary>
        /// Computed on each read from the current repository, so it is null when the repository or
        /// its settings provider is null.
        /// </summary>
        public override ListViewSettings ListViewSettings => EntityRepository?.ListViewFormSettingsProvider?.ListViewSettings;

        public override EntityType EntityType { get; }

        /// <summary>
        /// Without a current detail grid the base result is used. Otherwise it uses this grid's
        /// selection; if that is empty, it walks down the chain of DetailViewModel and takes the
        /// first non-empty selection. Entities is null when nothing is selected anywhere. The data
        /// context is built on the current detail grid's repository, with this grid's IsReadOnly.
        /// </summary>
        public override CurrentDataObject GetCurrentDataObject() {
            if (CurrentDetailGridViewModel == null) {
                return base.GetCurrentDataObject();
            }
            if (!AllowSetCurrentData) {
                return null;
            }
            var evms = SelectedItems;
            if (evms.Empty()) {
                var d = DetailViewModel;
                while (d != null) {
                    if (d.SelectedItems.Any()) {
                        evms = d.SelectedItems;
                        break;
                    }
                    d = d.DetailViewModel;
                }
            }
            var entities = evms.Any() ? evms.Select(model => model.Entity) : null;
            return new CurrentDataObject(new EntityListDataContext(CurrentDetailGridViewModel.EntityRepository, entities) { IsReadOnly = IsReadOnly });
        }

        private void HandleLoadError(Exception e) {
            IsLoading = false;
            // SQL errors have their message placed into the resource format; any other exception's
            // message is shown as is.
            var msg = e is SqlException ? string.Format(Resources.SimpleEntitiesGrid_SqlError, e.Message) : e.Message;
            ErrorMessage = msg;
            _uiApplicationService.ShowError(msg);
        }

        /// <summary>
        /// Does nothing when there are no list view settings or the view has no detail view. The
        /// detail settings reuse the caption and add a suffix to the name, so "Orders" becomes
        /// "Orders_Detail".
        /// </summary>
        private void CreateDetailViewModel() {
            var detailView = ListViewSettings?.View.DetailView;
            if (detailView == null) {
                return;
            }
            var listViewSettings = new ListViewSettings {
                                                            Name = $"{ListViewSettings.Name}_Detail",
                                                            Caption = ListViewSettings.Caption,
                                                            EntityType = detailView.EntityType,
                                                            View = detailView
                                                        };
            // The old detail grid's handler is removed before it is replaced, so the old grid
            // stops raising this grid's current-data notifications.
            if (DetailViewModel != null) {
                DetailViewModel.CurrentDataChanged -= DetailViewModelOnCurrentDataChanged;
            }
            DetailViewModel = _entitiesGridFactory.CreateEntitiesGridViewModel(new List<IEntity>(), listViewSettings, true, true);
            DetailViewModel.CurrentDataChanged += DetailViewModelOnCurrentDataChanged;
        }

        /// <summary>
        /// Passes the detail grid's current-data changes on, so listeners of this grid also see
        /// changes made in the detail grid.
        /// </summary>
        private void DetailViewModelOnCurrentDataChanged() {
            OnCurrentDataChanged();
        }
    }
}
