/*
 * View model behind a grid of counters and their resources for one object, with commands to add,
 * edit, remove and inherit counters. Setting ToirObject or StandardToirObject, running the refresh
 * command, or a change of SelectedPath in the resource history view model calls UpdateDetails.
 * UpdateDetails clears the rows, refills them from a freshly built map and caches that map's
 * resources in _resources. The add and edit paths build new rows from that cache, so they use
 * whatever the last UpdateDetails produced. Each editing path opens a dialog without saving,
 * rejects a counter class another row already has, and only then saves and updates the list. One
 * of three public constructors ties the instance to an owner view model, which holds the default
 * base document.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

using Dalritor.Core;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Services;

using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Commands;

using Dalritor.Toir.Controls.EditDetailStructure;
using Dalritor.Toir.Controls.EditStandartDetailStructure;
using Dalritor.Toir.Controls.ViewResourceHistory;
using Dalritor.Toir.Controls.Properties;

using Dalritor.Toir.Entities;
using Dalritor.Toir.Entities.Logic;

using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Entities.Documents;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Entities.FlexibleResource;

namespace Dalritor.Toir.Controls.CountersAndResources
{
    internal class EditCountersAndResourcesViewModel: ViewModelBase
    {
        /// <summary>
        /// Supplies the path used to filter a standard object's map. When null, no path is applied
        /// and no SelectedPath notifications arrive.
        /// </summary>
        private readonly ViewResourceHistoryViewModel _resourceHistoryViewModel;
        /// <summary>
        /// Only one of the three owner fields is set, by whichever public constructor was used.
        /// DefaultBaseDocument forwards to that owner.
        /// </summary>
        private readonly StandardDetailViewModel _ownerAsStandardDetailViewModel;
        private readonly IEntityRepositoryFactory _entityRepositoryFactory;
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IDataStructService _dataStructService;
        private readonly IEntityManager _entityManager;
        private readonly IEntityCommandFactory _entityCommandFactory;
        private readonly EditDetailStructure.DetailViewModel _ownerAsDetailViewModel;
        private readonly ProlongResourceViewModel _ownerAsProlongViewModel;
        private readonly IUIEntityManager _uiEntityManager;

        /// <summary>
        /// The grid's rows. UpdateDetails replaces them wholesale, and the command handlers append,
        /// replace or remove single rows.
        /// </summary>
        private readonly ObservableCollection<CounterOrResourceViewModel> _itemsSource = new ObservableCollection<CounterOrResourceViewModel>();
        private readonly ObservableCollection<CounterOrResourceViewModel> _selectedItems = new ObservableCollection<CounterOrResourceViewModel>();
        private CounterOrResourceViewModel _currentItem;
        private BaseRealToirObject _toirObject;
        private BaseStandardToirObject _standardToirObject;
        private string _title;

        /// <summary>
        /// Standard-structure owner: modification is enabled, and the history view model gets the
        /// chain of standard objects from the owner's object up through its parents.
        /// </summary>
        public EditCountersAndResourcesViewModel(StandardDetailViewModel owner,
            ViewResourceHistoryViewModel resourceHistoryViewModel, 
            IUIApplicationService uiApplicationService,
            IDataStructService dataStructService,
            IEntityManager entityManager,
            IEntityCommandFactory entityCommandFactory,
            IEntityRepositoryFactory entityRepositoryFactory, 
            IUIEntityManager uiEntityManager)
            : this(resourceHistoryViewModel, uiApplicationService, dataStructService, entityManager, entityCommandFactory, entityRepositoryFactory, uiEntityManager)
        {
            _ownerAsStandardDetailViewModel = owner;
            IsModificationAvailable = true;
            var toirObjectPath = GetToirObjectPath(owner);
            resourceHistoryViewModel.SetCurrentPath(toirObjectPath);
        }

        /// <summary>
        /// Real-detail owner: modification is disabled.
        /// </summary>
        public EditCountersAndResourcesViewModel(Dalritor.Toir.Controls.EditDetailStructure.DetailViewModel owner,
            ViewResourceHistoryViewModel resourceHistoryViewModel, 
            IUIApplicationService uiApplicationService,
            IDataStructService dataStructService,
            IEntityManager entityManager,
            IEntityCommandFactory entityCommandFactory,
            IEntityRepositoryFactory entityRepositoryFactory, 
            IUIEntityManager uiEntityManager)
            : this(resourceHistoryViewModel, uiApplicationService, dataStructService, entityManager, entityCommandFactory, entityRepositoryFactory, uiEntityManager)
        {
            _ownerAsDetailViewModel = owner;
            IsModificationAvailable = false;
        }

        /// <summary>
        /// IsModificationAvailable is get-only and not assigned here, so for a prolongation owner
        /// it stays false.
        /// </summary>
        public EditCountersAndResourcesViewModel(ProlongResourceViewModel owner,
            ViewResourceHistoryViewModel resourceHistoryViewModel,
            IUIApplicationService uiApplicationService,
            IDataStructService dataStructService,
            IEntityManager entityManager,
            IEntityCommandFactory entityCommandFactory,
            IEntityRepositoryFactory entityRepositoryFactory,
            IUIEntityManager uiEntityManager)
            : this(resourceHistoryViewModel, uiApplicationService, dataStructService, entityManager, entityCommandFactory, entityRepositoryFactory, uiEntityManager)
        {
            _ownerAsProlongViewModel = owner;
        }

        /// <summary>
        /// Shared setup that every public constructor chains to. Add, edit and remove get
        /// can-execute predicates. The subscription makes a new SelectedPath reload the rows.
        /// </summary>
        private EditCountersAndResourcesViewModel(ViewResourceHistoryViewModel resourceHistoryViewModel,
            IUIApplicationService uiApplicationService,
            IDataStructService dataStructService,
            IEntityManager entityManager,
            IEntityCommandFactory entityCommandFactory,
            IEntityRepositoryFactory entityRepositoryFactory, 
            IUIEntityManager uiEntityManager)
        {
            _uiApplicationService = uiApplicationService;
            _dataStructService = dataStructService;
            _entityManager = entityManager;
            _entityCommandFactory = entityCommandFactory;
            _entityRepositoryFactory = entityRepositoryFactory;
            _uiEntityManager = uiEntityManager;
            
             _resourceHistoryViewModel = resourceHistoryViewModel;
            _addCommand = new RelayCommand(DoAddCounter, CanAddCounter);
            _editCommand = new RelayCommand(DoEditCounter, CanEditCounter);
            _removeCommand = new RelayCommand(DoRemoveCounter, CanRemoveCounter);
            _refreshCommand = new RelayCommand(DoRefresh);
            _addParentCounterCommand = new RelayCommand(DoAddParentCounter);
            _setDefaultBaseDocumentCommand = new RelayCommand(DoSetDefaultBaseDocument);
            if (resourceHistoryViewModel != null)
            {
                resourceHistoryViewModel.PropertyChanged += ResourceHistoryViewModelOnPropertyChanged;
            }
        }

        public ViewResourceHistoryViewModel ResourceHistoryViewModel
        {
            get { return _resourceHistoryViewModel; }
        }

        public void UpdateResourceHistoryViewModel()
        {
            _resourceHistoryViewModel?.UpdateResourceRecords();
        }

        /// <summary>
        /// Casts the count property to int. A positive count gives the non-empty caption, and zero
        /// or a negative count gives an empty string.
        /// </summary>
        public static string GetCaption(BaseStandardToirObject standardToirObject)
        {
            return (int)standardToirObject[BaseStandardToirObject.Kolichestvo_schetchikovPropertyInfo] > 0
                ? "Уточнить"
                : string.Empty;
        }

        /// <summary>
        /// The new counter is linked to the standard object and edited in a dialog with NeedSave
        /// false. If the dialog is cancelled or the class is a duplicate, the entity is never saved
        /// and no row is added.
        /// </summary>
        private void DoAddCounter()
        {
            var counter = _entityManager.CreateEntity<Schetchik>(null);
            counter.Tipovoj_AiKI = StandardToirObject;
            if (!_entityCommandFactory.EntityEdit(new EntityEditCommandContext { Entity = counter, ShowDialog = true, NeedSave = false }))
            {
                return;
            }
            if (!CheckCounterIsUnique(counter))
            {
                return;
            }
            _uiEntityManager.SaveEntity(counter);
            var allResources = _resources;
            // The row gets the resources cached by the last UpdateDetails, grouped by counter
            // class, and is appended at the end of the list.
            var counterViewModel = new CounterOrResourceViewModel(CounterAndResourceMap.CreateItem(counter, StandardToirObject, allResources), this, _uiApplicationService, _entityManager, _entityCommandFactory, _uiEntityManager);
            _itemsSource.Add(counterViewModel);
        }

        /// <summary>
        /// obj is the command parameter. When it is a GridControl its columns are refitted
        /// afterwards, whether or not an edit was accepted.
        /// </summary>
        private void DoEditCounter(object obj)
        {
            var schetchik = CurrentItem.Counter as Schetchik;
            if (schetchik != null)
            {
                var previousCounterClass = schetchik.CounterClass;
                if (_entityCommandFactory.EntityEdit(new EntityEditCommandContext { Entity = schetchik, ShowDialog = true, NeedSave = false }) && CheckCounterIsUnique(schetchik))
                {
                    _uiEntityManager.SaveEntity(schetchik);
                    // The class is compared with the one read before the dialog was shown.
                    if (!ReferenceEquals(schetchik.CounterClass, previousCounterClass))
                    {
                        // The row is rebuilt instead of refreshed because CreateItem picks the
                        // resources by the counter's class. The old row is removed and the new one
                        // goes to the end of the list.
                        var counterViewModel = new CounterOrResourceViewModel(CounterAndResourceMap.CreateItem(schetchik, StandardToirObject, _resources), this, _uiApplicationService, _entityManager, _entityCommandFactory, _uiEntityManager);
                        _itemsSource.Remove(CurrentItem);
                        _itemsSource.Add(counterViewModel);
                    }
                    else
                    {
                        CurrentItem.RefreshCounter();
                    }
                }
            }

            var grid = obj as DevExpress.Xpf.Grid.GridControl;
            if (grid != null)
            {
                ((DevExpress.Xpf.Grid.TableView)grid.View).BestFitColumns();
            }
        }

        /// <summary>
        /// Returns false and shows a warning when any other row, compared by reference to the
        /// counter, has the same CounterClass instance. Example: rows have classes X and Y, and the
        /// edited row's counter changes from X to Y. The Y row matches, so the result is false. Had
        /// the counter kept X, only its own row would match, and that row is excluded, so the
        /// result is true.
        /// </summary>
        private bool CheckCounterIsUnique(ICounter counter)
        {
            var isUnique = _itemsSource.Any(counterViewModel => !ReferenceEquals(counterViewModel.Counter, counter) && ReferenceEquals(counterViewModel.Counter.CounterClass, counter.CounterClass));
            if (isUnique)
            {
                var caption = $"Cчётчик типа \"{counter.CounterClass}\" уже присутствует.";
                _uiApplicationService.ShowMessage(caption, @"Операция отменена!", ButtonsType.Ok, IconType.Warning);
            }
            return !isUnique;
        }

        private bool CanAddCounter()
        {
            return _standardToirObject != null;
        }

        /// <summary>
        /// Editing also needs a current row whose counter is personal, as CounterIsPersonal
        /// reports.
        /// </summary>
        private bool CanEditCounter(object arg)
        {
            return _standardToirObject != null && (CurrentItem != null) && CounterIsPersonal;
        }

        private bool CanRemoveCounter()
        {
            return _standardToirObject != null;
        }

        private void DoRemoveCounter()
        {
            // Nothing happens when there is no current row or its counter is not a Schetchik.
            var schetchik = CurrentItem?.Counter as Schetchik;
            if (schetchik == null)
            {
                return;
            }

            // An inherited counter whose class still has child counters in the standard structure
            // cannot be removed. This check runs only when the owner is a standard-detail view
            // model.
            if (schetchik.Inheritance == CounterInheritance.Inherited && _ownerAsStandardDetailViewModel != null && _ownerAsStandardDetailViewModel.HasChildrenCounters(schetchik.CounterClass))
            {
                var message = string.Format("Удалить счётчик \"{0}\" невозможно, потому что есть наследуемые счётчики", schetchik);
                var caption = "Удаление счётчика невозможно";
                _uiApplicationService.ShowMessage(message, caption, ButtonsType.Ok, IconType.Error);
                return;
            }

            if (!_uiApplicationService.ShowRemovalConfirmation(schetchik, Resources.Counter))
                return;
            _uiEntityManager.DeleteEntity(schetchik);
            // The row is dropped only if the entity ended up marked deleted, so a deletion that
            // did not take place leaves the list as it was.
            if (schetchik.IsDeleted)
                _itemsSource.Remove(CurrentItem);
        }

        /// <summary>
        /// Lets the user pick one base document from the database as the default for the
        /// document-basis field of resources. The current default is preselected.
        /// </summary>
        private void DoSetDefaultBaseDocument()
        {
            var model = _dataStructService.GetModel();
            var baseDocumentEntityType = model.GetEntityType("Bazovij_dokument");
            var resourceEntityType = model.GetEntityType("Resurs");
            // Restricts the list to the types allowed for the resource's Dokument_Osnovanie
            // property.
            var possibleChildTypes = DataMetaProperty.GetChildTypes(resourceEntityType.GetProperty("Dokument_Osnovanie"));
            // Each sort rule's property path is rebound to the base document entity type, keeping
            // the rule's value.
            var sortRules = EntitySortUtils.GetSortRules(baseDocumentEntityType).Select(p => new OrderByProperty(new CombinedEntityPropertyInfo(baseDocumentEntityType, p.Key.Path), p.Value)).ToList();
            var resourceBaseDocumentRetrieveOptions = new RetrieveOptions<BaseDocument>(_dataStructService.GetModel()) { PossibleChildTypes = possibleChildTypes, OrderBy = sortRules };
            var selectedEntity = _entityCommandFactory.SelectEntitiesFromList(
                _entityRepositoryFactory.GetDbEntitiesRepositoryWithDefaultSettings<IEntity>(
                    resourceBaseDocumentRetrieveOptions.EntityType,
                    resourceBaseDocumentRetrieveOptions.Filter,
                    resourceBaseDocumentRetrieveOptions.PossibleChildTypes),
                    DevExpress.Xpf.Grid.MultiSelectMode.Row, 
                    new[] { DefaultBaseDocument },
                    null, null, false, true,null);

            // No selection, or more or fewer than one selected document, leaves the default
            // unchanged.
            if (selectedEntity == null || selectedEntity.Count() != 1)
            {
                return;
            }
            DefaultBaseDocument = (BaseDocument)selectedEntity.First();
            // The string property is derived from the owner's value, so it is raised by hand.
            OnPropertyChanged(nameof(DefaultBaseDocumentString));
        }

        /// <summary>
        /// Offers the inherited counters of all parents whose class no row has yet. For each one
        /// picked it creates a new counter on this standard object that copies the parent counter's
        /// settings.
        /// </summary>
        private void DoAddParentCounter(object obj)
        {
            // The LINQ query is deferred, so the class filter reads the rows at the moment the
            // query is enumerated.
            var items = _standardToirObject
                .GetAllParents()
                .SelectMany(parent => parent.Entity.GetCounters(false))
                .Where(counter => counter.Inheritance == CounterInheritance.Inherited)
                .Where(counter => !CurrentModelHasCounterOfClass(counter.CounterClass));

            var parentCountersForm = new SelectParentCountersForm();
            var parentCountersViewModel = new ParentCountersViewModel(items);
            parentCountersForm.DataContext = parentCountersViewModel;
            parentCountersViewModel.Title = "Выберите счётчики для добавления";
            parentCountersForm.Title = parentCountersViewModel.Title;

            var showDialog = _uiApplicationService.ShowWpfDialog(parentCountersForm);
            // A null dialog result counts as cancel.
            if (showDialog ?? false)
            {
                var addedCounters = new List<Schetchik>();
                foreach (var parentCounter in parentCountersViewModel.SelectedItems)
                {
                    var schetchik = (Schetchik) parentCounter.Counter;
                    // New counters are not added to the list until after the loop. The uniqueness
                    // check therefore sees only rows already in the list, so counters picked
                    // earlier in the same loop are checked separately.
                    var counter = _entityManager.CreateEntity<Schetchik>(null);
                    counter.Tipovoj_AiKI = StandardToirObject;
                    counter.Individualjnij_Ot_roditelya = "От родителя";
                    counter.Spravochnik_schetchikov = schetchik.Spravochnik_schetchikov;
                    counter.Uchitivatj_garantiyu = schetchik.Uchitivatj_garantiyu;
                    counter.Uchitivatj_PPR = schetchik.Uchitivatj_PPR;
                    counter.Uchitivatj_SNE = schetchik.Uchitivatj_SNE;
                    // A counter whose class a row already has, or whose class an earlier pick in
                    // this loop already added, is skipped without being saved. Example: two
                    // parents each offer class K and both are picked, so the first is added and
                    // the second skipped.
                    if (!CheckCounterIsUnique(counter) || addedCounters.Any(added => ReferenceEquals(added.CounterClass, counter.CounterClass)))
                    {
                        continue;
                    }
                    addedCounters.Add(counter);
                }

                // All accepted counters are saved in one call before any row is built. The list is
                // empty when every pick was skipped.
                _uiEntityManager.SaveEntities(addedCounters);
                var allResources = _resources;
                foreach (var counter in addedCounters)
                {
                    var counterViewModel = new CounterOrResourceViewModel(CounterAndResourceMap.CreateItem(counter, StandardToirObject, allResources), this, _uiApplicationService, _entityManager, _entityCommandFactory, _uiEntityManager);
                    _itemsSource.Add(counterViewModel);
                }

                var grid = obj as DevExpress.Xpf.Grid.GridControl;
                if (grid != null)
                {
                    ((DevExpress.Xpf.Grid.TableView)grid.View).BestFitColumns();
                }
            }
        }

        /// <summary>
        /// Compares classes with ==, whereas CheckCounterIsUnique compares them with
        /// ReferenceEquals.
        /// </summary>
        private bool CurrentModelHasCounterOfClass(ICounterClass counterClass)
        {
            return _itemsSource.Any(model => model.Counter.CounterClass == counterClass);
        }

        private void DoRefresh()
        {
            UpdateDetails();
        }

        private void ResourceHistoryViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == nameof(ViewResourceHistoryViewModel.SelectedPath))
            {
                UpdateDetails();
            }
        }

        /// <summary>
        /// Rebuilds the rows for the current object and selects the first row, or null when there
        /// are none. With no object set, the list is simply left empty.
        /// </summary>
        private void UpdateDetails()
        {
            _itemsSource.Clear();
            if (_toirObject == null && _standardToirObject == null)
            {
                return;
            }

            // The history path applies only when a path is selected. Otherwise path stays null.
            IEnumerable<BaseStandardToirObject> path = null;
            if (_resourceHistoryViewModel != null && _resourceHistoryViewModel.SelectedPath != null)
            {
                path = _resourceHistoryViewModel.SelectedPath.ResourcesWithPath.Path;
            }
            // A real object takes precedence. The path is passed only when building the map for a
            // standard object.
            var map = _toirObject != null
                ? _toirObject.CreateCounterAndResourceMap()
                : _standardToirObject.CreateCounterAndResourceMap(path);
            foreach (var cr in map)
            {
                var counterViewModel = new CounterOrResourceViewModel(cr, this, _uiApplicationService, _entityManager, _entityCommandFactory, _uiEntityManager);
                _itemsSource.Add(counterViewModel);
            }

            // Cached for rows built later by the add and edit commands.
            _resources = map.Resources;
            CurrentItem = _itemsSource.FirstOrDefault();
        }

        public string Title
        {
            get
            {
                return _title;
            } 
            set
            {
                SetPropertyValue(ref _title, value, nameof(Title));
            }
        }

        public string DefaultBaseDocumentString
        {
            get
            {
                return DefaultBaseDocument == null ? "Значение по умолчанию для 'Документ-Основание' не задано" : DefaultBaseDocument.ToString();
            }
        }

        public IEnumerable<CounterOrResourceViewModel> ItemsSource
        {
            get { return _itemsSource; }
        }

        public IEnumerable<CounterOrResourceViewModel> SelectedItems
        {
            get { return _selectedItems; }
        }

        /// <summary>
        /// Resources of the last built map, grouped by counter class. This stays null until
        /// UpdateDetails has built a map.
        /// </summary>
        IEnumerable<IGrouping<ICounterClass, IResource>> _resources;

        public CounterOrResourceViewModel CurrentItem
        {
            get { return _currentItem; }
            // CounterIsPersonal is derived from the current row, so both property names are raised
            // together.
            set { SetPropertyValue(ref _currentItem, value, nameof(CurrentItem), nameof(CounterIsPersonal)); }
        }

        public BaseRealToirObject ToirObject
        {
            get
            {
                return _toirObject;
            }
            set
            {
                // The rows are rebuilt only when SetPropertyValue reports a change, so assigning
                // the same object again does not reload them.
                if (SetPropertyValue(ref _toirObject, value, nameof(ToirObject)))
                {
                    UpdateDetails();
                }
            }
        }

        public BaseStandardToirObject StandardToirObject
        {
            get
            {
                return _standardToirObject;
            }
            set
            {
                if (SetPropertyValue(ref _standardToirObject, value, nameof(StandardToirObject)))
                {
                    UpdateDetails();
                }
            }
        }

        public ICommand AddCommand
        {
            get { return _addCommand; }
        }

        public ICommand EditCommand
        {
            get { return _editCommand; }
        }

        public ICommand RemoveCommand
        {
            get { return _removeCommand; }
        }

        public ICommand RefreshCommand
        {
            get { return _refreshCommand; }
        }

        public ICommand AddParentCounterCommand
        {
            get { return _addParentCounterCommand; }
        }

        public ICommand SetDefaultBaseDocumentCommand
        {
            get { return _setDefaultBaseDocumentCommand; }
        }

        /// <summary>
        /// True whenever no real object is set, including when neither object is set.
        /// </summary>
        public bool DetailIsStandard
        {
            get { return ToirObject == null; }
        }

        /// <summary>
        /// False when there is no current row.
        /// </summary>
        public bool CounterIsPersonal
        {
            get { return CurrentItem != null && CurrentItem.CounterIsPersonal; }
        }

        /// <summary>
        /// Flattens the resources each row reports as added, in row order.
        /// </summary>
        public IEnumerable<IResource> GetAddedResources()
        {
            return _itemsSource.SelectMany(i => i.GetAddedResources());
        }

        /// <summary>
        /// Reads from whichever owner is set, trying the detail owner, then the standard owner,
        /// then the prolongation owner. Returns null when none is set.
        /// </summary>
        internal BaseDocument DefaultBaseDocument
        {
            get
            {
                if (_ownerAsDetailViewModel != null)
                {
                    return _ownerAsDetailViewModel.DefaultBaseDocument;
                }
                if (_ownerAsStandardDetailViewModel != null)
                {
                    return _ownerAsStandardDetailViewModel.DefaultBaseDocument;
                }

                return _ownerAsProlongViewModel?.DefaultBaseDocument;
            }
            // Writes to the detail or standard owner, and separately to the prolongation owner.
            // Since each constructor sets only one owner, exactly one receives the value.
            private set
            {
                if (_ownerAsDetailViewModel != null)
                {
                    _ownerAsDetailViewModel.DefaultBaseDocument = value;
                }
                else if (_ownerAsStandardDetailViewModel != null)
                {
                    _ownerAsStandardDetailViewModel.DefaultBaseDocument = value;
                }

                if (_ownerAsProlongViewModel != null)
                {
                    _ownerAsProlongViewModel.DefaultBaseDocument = value;
                }
            }
        }

        public bool IsModificationAvailable { get; }

        /// <summary>
        /// Lazily yields the owner's standard object and then those of its parents, nearest first.
        /// Example: for an owner A whose parent is B, whose parent is C, it yields A's, B's and C's
        /// objects. A null owner yields nothing.
        /// </summary>
        private IEnumerable<BaseStandardToirObject> GetToirObjectPath(IStandardStructureElementViewModel standardDetailViewModel)
        {
            if (standardDetailViewModel == null)
            {
                yield break;
            }

            yield return standardDetailViewModel.StandardToirObject;
            foreach (var parent in GetToirObjectPath(standardDetailViewModel.Parent))
            {
                yield return parent;
            }
        }

        /// <summary>
        /// All six commands are created in the shared constructor and exposed through the read-only
        /// ICommand properties.
        /// </summary>
        private readonly RelayCommand _addCommand;
        private readonly RelayCommand _editCommand;
        private readonly RelayCommand _removeCommand;
        private readonly RelayCommand _refreshCommand;
        private readonly RelayCommand _addParentCounterCommand;
        private readonly RelayCommand _setDefaultBaseDocumentCommand;

    }
}
