/*
 * Backs an editing form for a tree of standard structure objects rooted at one object, loading
 * reference data and building detail view models, tracking which details are marked for
 * conversion, and saving or rejecting the edits made to them. DoRefresh reloads the structure map,
 * counters, passport characteristics and factories, rebuilds the tree, then restores the previous
 * selection and marks by entity. Edits flow from detail view models into entities through
 * FlushChangesToEntity, and the changed entities collect in _modifiedDetails. SaveChanges
 * validates and saves them, and RejectChanges rolls them back. Conversion creates inherited
 * counters for marked details that have none of their own and saves them in one batch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Input;

using DalritorDialogResult = Dalritor.Core.Components.DalritorDialogResult;
using ButtonsType = Dalritor.Core.Components.ButtonsType;
using IconType = Dalritor.Core.Components.IconType;

using Dalritor.Core;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Extensions;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Commands;

using Dalritor.Toir.Entities;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Entities.Logic;
using Dalritor.Toir.Entities.Dictionary;
using Dalritor.Toir.Entities.Documents;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Controllers.EditCountersAndResources;
using Dalritor.Toir.Controls.Properties;
using Dalritor.Toir.Controls.ViewResourceHistory;

namespace Dalritor.Toir.Controls.EditStandartDetailStructure
{
    /// <summary>
    /// The constructor loads everything at once through DoRefresh, so all services it uses must be
    /// passed in non-null, and the root object is checked explicitly.
    /// </summary>
    internal class EditStandardDetailStructureViewModel : ViewModelBase
    {
        public IUIApplicationService UiApplicationService { get; set; }

        #region Services

        readonly ISecurityService _securityService;
        readonly IModelLogService _modelLogService;
        readonly IDataStructService _dataStructService;
        readonly IEntityManager _entityManager;
        readonly IExpressionEvaluator _expressionEvaluator;
        readonly IEditCountersAndResourcesController _editCountersAndResourcesController;
        readonly IExpressionParsing _expressionParsing;
        readonly IEntityCommandFactory _entityCommandFactory;
        readonly IEntityRepositoryFactory _entityRepositoryFactory;
        readonly IUIEntityManager _uiEntityManager;
        readonly IExpressionConverter _expressionConverter;
        readonly IExpressionValidator _expressionValidator;

        #endregion

        /// <summary>
        /// True only while DoEditItem runs. CanEditItem reads it so that the edit command cannot be
        /// started again during an edit.
        /// </summary>
        bool _itemIsEditing = false;

        /// <summary>
        /// Maps each structure object to its child objects, flattened from the wrapper entries of
        /// _standardStructureInfo. It is rebuilt on every refresh and exposed to child view models
        /// through MapOfChildren.
        /// </summary>
        Dictionary<BaseStandardToirObject, BaseStandardToirObject[]> _mapOfChildren;
        /// <summary>
        /// Kept between refreshes because GetAllParents needs it when parent counters are looked up
        /// for conversion.
        /// </summary>
        StandardStructureInfo _standardStructureInfo;

        #region Controator implementation
        #region Properties
        string _title = "";
        bool _formIsEnabled = true;

        KlassifikatorPriznakovPasporta[] _passportCharacteristics = new KlassifikatorPriznakovPasporta[0];
        IEntity[] _factories = new IEntity[0];

        // Таблица
        readonly RelayCommand _convertToResourceDetailCommand;
        readonly RelayCommand _changeAllMarksCommand;
        readonly RelayCommand _refreshCommand;
        readonly RelayCommand _editItemCommand;
        readonly RelayCommand _deleteItemsCommand;

        readonly ObservableCollection<IStandardStructureElementViewModel> _itemsSource = new ObservableCollection<IStandardStructureElementViewModel>();
        readonly ObservableCollection<IStandardStructureElementViewModel> _selectedItems = new ObservableCollection<IStandardStructureElementViewModel>();
        IStandardStructureElementViewModel _selectedItem;
        IStandardStructureElementViewModel _currentItem;

        /// <summary>
        /// Kept up to date incrementally by StandartDetailViewModel_PropertyChanged and reset by
        /// RefreshItems. Compared with _convertableDetailsCount to decide whether every convertable
        /// detail is marked.
        /// </summary>
        int _detailsMarkedForConvertionCount = 0;
        int _convertableDetailsCount = 0;
        /// <summary>
        /// Entities whose pending edits have been flushed. SaveChanges validates and saves them,
        /// deletion removes them, and RejectChanges rolls them back.
        /// </summary>
        readonly List<BaseStandardToirObject> _modifiedDetails = new List<BaseStandardToirObject>();
        #endregion

        public EditStandardDetailStructureViewModel(BaseStandardToirObject rootObject, IUIApplicationService uiApplicationService, ISecurityService securityService,
                IModelLogService modelLogService, IDataStructService dataStructService, IEntityManager entityManager, 
                IExpressionEvaluator expressionEvaluator, IEditCountersAndResourcesController editCountersAndResourcesController,
                IExpressionParsing expressionParsing, IEntityCommandFactory entityCommandFactory, 
                IEntityRepositoryFactory entityRepositoryFactory, IUIEntityManager uiEntityManager,
                IExpressionConverter expressionConverter, IExpressionValidator expressionValidator)
        {
            UiApplicationService = uiApplicationService;
            if (rootObject == null)
                    throw new ArgumentNullException("rootObject");
            RootObject = rootObject;

            _securityService = securityService;
            _modelLogService = modelLogService;
            _dataStructService = dataStructService;
            _entityManager = entityManager;
            _expressionEvaluator = expressionEvaluator;
            _editCountersAndResourcesController = editCountersAndResourcesController;
            _expressionParsing = expressionParsing;
            _entityCommandFactory = entityCommandFactory;
            _entityRepositoryFactory = entityRepositoryFactory;
            _uiEntityManager = uiEntityManager;
            _expressionConverter = expressionConverter;
            _expressionValidator = expressionValidator;

            // Length limits, the item list and the editable flag come from model metadata of the
            // entity type, so the view can constrain its PDO code inputs without hard-coded
            // values.
            var lyuboyObjectEntityType = _dataStructService.GetModel().GetEntityType("Lyuboj_objekt_TOiR");
            var kodPdoPapkaProperty = lyuboyObjectEntityType.GetProperty("Kod_PDO_papka");
            MaxLengthOfPdoFolderCode = MaxLengthMetaProperty.GetMaxLength(kodPdoPapkaProperty);
            PdoFolderCodeItemList = ItemListMetaProperty.GetItemList<string>(kodPdoPapkaProperty);
            IsPdoFolderCodeEditable = ItemListMetaProperty.GetEditable(kodPdoPapkaProperty);
            var kodPdoNomerVPapkeProperty = _dataStructService.GetModel().GetEntityType("Lyuboj_objekt_TOiR").GetProperty("Kod_PDO_nomer_v_papke");
            MaxLengthOfNumberInPdoFolder = MaxLengthMetaProperty.GetMaxLength(kodPdoNomerVPapkeProperty);

            _convertToResourceDetailCommand = new RelayCommand(DoConvertToResourceDetail);
            _changeAllMarksCommand = new RelayCommand(DoChangeAllMarks);
            _refreshCommand = new RelayCommand(DoRefresh);
            _editItemCommand = new RelayCommand(DoEditItem, CanEditItem);
            _deleteItemsCommand = new RelayCommand(DoDeleteItems, CanDeleteItems);

            // The delete command's availability depends on the selection contents, so each change
            // to the collection re-evaluates it.
            _selectedItems.CollectionChanged += SelectedItems_CollectionChanged;

            // Runs the same full load as the refresh command. Afterwards every top-level item is
            // marked, which also increments the marked counter through the subscribed
            // PropertyChanged handler.
            DoRefresh();
            
            _itemsSource.ForEach(root => root.ShouldBeConverted = true);
        }

        private void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            _deleteItemsCommand.OnCanExecuteChanged();
        }


        // Таблица
        public ICommand ConvertToResourceDetailCommand { get { return _convertToResourceDetailCommand; } }
        public ICommand ChangeAllMarksCommand { get { return _changeAllMarksCommand; } }

        public ICommand RefreshCommand { get { return _refreshCommand; } }
        public ICommand EditItemCommand { get { return _editItemCommand; } }
        public ICommand DeleteItemsCommand { get { return _deleteItemsCommand; } }

        /// <summary>
        /// Walks the whole visible tree on every read. It is not raised automatically, so callers
        /// signal changes through the method below.
        /// </summary>
        public bool ConvertToResourceDetailCommandIsEnabled { get { return GetDetailsMarkedForConvertion().Any(); } }
        public void OnConvertToResourceDetailCommandIsEnabledPropertyChanged() { OnPropertyChanged("ConvertToResourceDetailCommandIsEnabled"); }

        /// <summary>
        /// Raised around each rebuild of the detail view models. The ended event is raised from a
        /// finally block, so it follows the begun event even when the rebuild throws.
        /// </summary>
        public event Action DetailViewModelsUpdateBegun;
        void OnDetailViewModelsUpdateBegun() { DetailViewModelsUpdateBegun?.Invoke(); }
        public event Action DetailViewModelsUpdateEnded;
        void OnDetailViewModelsUpdateEnded() { DetailViewModelsUpdateEnded?.Invoke(); }

        // Состояние объекта
        public string Title { get { return _title; } set { SetPropertyValue(ref _title, value, "Title"); } }
        public bool FormIsEnabled { get { return _formIsEnabled; } set { SetPropertyValue(ref _formIsEnabled, value, "FormIsEnabled"); } }

        /// <summary>
        /// With no convertable details both counts are zero, so this is true and the button offers
        /// to remove marks. Example: 3 convertable and 2 marked gives false, and marking the third
        /// gives 3 == 3, which is true.
        /// </summary>
        public bool AreAllDetailsMarkedForConvertion { get { return _detailsMarkedForConvertionCount == _convertableDetailsCount; } }
        public string ChangeAllMarksButtonContent {
            get {
                if(AreAllDetailsMarkedForConvertion)
                    return Resources.EditStandardDetailStructureViewModel_RemoveAllMarks;
                else
                    return Resources.EditStandardDetailStructureViewModel_SetAllMarks;
            }
        }

        // Редактируемые данные
        public BaseStandardToirObject RootObject { get; private set; }
        // Таблица
        public ObservableCollection<IStandardStructureElementViewModel> ItemsSource { get { return _itemsSource; } }
        public ObservableCollection<IStandardStructureElementViewModel> SelectedItems { get { return _selectedItems; } }
        /// <summary>
        /// The setter raises no PropertyChanged. It only re-evaluates the edit command, which
        /// depends on the selected item's type.
        /// </summary>
        public IStandardStructureElementViewModel SelectedItem {
            get { return _selectedItem; }
            set {
                if (_selectedItem == value)
                    return;
                _selectedItem = value;
                _editItemCommand.OnCanExecuteChanged();
            }
        }
        // Типовые документы
        public BaseDocument DefaultBaseDocument { get; set; }
        #endregion

        #region Logic
        /// <summary>
        /// Loads the structure map, then fetches every Schetchik whose Tipovoj_AiKI is any object
        /// that appears as a parent or a child in the map. The union avoids querying the same
        /// object twice.
        /// </summary>
        void RefreshStructureInfo() {
            _standardStructureInfo = StandardStructureInfo.GetStandardStructureInfo(_entityManager, _dataStructService.GetModel());
            _mapOfChildren = _standardStructureInfo.MapOfChildren.ToDictionary(p => p.Key.Entity,
                p => p.Value.Select(x => x.Entity).ToArray());
            var standardToirObjects = _mapOfChildren.Keys.Union(_mapOfChildren.Values.SelectMany(v => v).Distinct());
            var filter = Expression.In(Expression.EntityProperty("Tipovoj_AiKI"), standardToirObjects);
            var options = new RetrieveOptions<Schetchik>(_dataStructService.GetModel()) { Filter = filter };
            CountersOfStandardDetails = _entityManager.GetEntities<Schetchik>(options);
        }

        void RefreshPasportCharacteristics() {
            _passportCharacteristics = KlassifikatorPriznakovPasporta.GetAll(_entityManager, _dataStructService.GetModel()).ToArray();
        }

        /// <summary>
        /// Selects Kontragent entities that have either factory flag set and are not Arhivnij,
        /// sorted by Name, and loads only the Name property for display.
        /// </summary>
        void RefreshFactories() {
            EntityType entityType = _dataStructService.GetModel().GetEntityType("Kontragent");
            RetrieveOptions ro = new RetrieveOptions(entityType) {
                Filter = Expression.And(
                    Expression.Or(
                        Expression.EntityProperty("YavletsyaAviacionnimZavodom"),
                        Expression.EntityProperty("YavlyaetsyaRemontnimZavodom")),
                    Expression.Not(
                        Expression.EntityProperty("Arhivnij"))),
                OrderBy = new List<OrderByProperty>() { new OrderByProperty(new CombinedEntityPropertyInfo(entityType, "Name")) }
            };
            ro.AddPropertyToLoad("Name");
            _factories = _entityManager.GetEntities(ro).ToArray();
        }

        internal int MaxLengthOfPdoFolderCode { get; private set; }
        internal IEnumerable<string> PdoFolderCodeItemList { get; private set; }
        internal bool IsPdoFolderCodeEditable { get; private set; }
        internal int MaxLengthOfNumberInPdoFolder { get; private set; }
        internal IEnumerable<KlassifikatorPriznakovPasporta> PassportCharacteristics { get { return _passportCharacteristics; } }
        internal IEnumerable<IEntity> Factories { get { return _factories; } }
        internal Dictionary<BaseStandardToirObject, BaseStandardToirObject[]> MapOfChildren { get { return _mapOfChildren; } }

        public IStandardStructureElementViewModel CurrentItem {
            get { return _currentItem; }
            set { SetPropertyValue(ref _currentItem, value, "CurrentItem"); }
        }

        public bool AreCountersAndResourcesVisible {
            get {
                return _securityService.IsSecurityAllowed(SecurityObjects.EditStandardDetailStructureCountersAndResourcesSO, SecurityRightTypes.Update);
            }
        }
        internal IEnumerable<Schetchik> CountersOfStandardDetails { get; private set; }

        /// <summary>
        /// Replaces the tree with a single top-level view model for RootObject and subscribes to
        /// every visible detail so that mark changes update the counter. Both counts are recomputed
        /// from the new tree.
        /// </summary>
        void RefreshItems() {
            try {
                OnDetailViewModelsUpdateBegun();
                _itemsSource.Clear();
               
                _itemsSource.Add(new StandardDetailViewModel(this, RootObject, UiApplicationService, _securityService, _modelLogService, 
                    _dataStructService, _entityManager, _editCountersAndResourcesController,
                    _entityCommandFactory, _entityRepositoryFactory, _uiEntityManager));

                foreach (StandardDetailViewModel d in GetVisibleDetails())
                    d.PropertyChanged += StandartDetailViewModel_PropertyChanged;

                _convertableDetailsCount = GetVisibleConvertableDetails().Count();
                _detailsMarkedForConvertionCount = GetDetailsMarkedForConvertion().Count();
            } finally {
                OnDetailViewModelsUpdateEnded();
            }
        }

        /// <summary>
        /// Adjusts the marked count by one instead of walking the tree again, then notifies the two
        /// properties that depend on it.
        /// </summary>
        private void StandartDetailViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName != "ShouldBeConverted")
                return;

            if (((StandardDetailViewModel)sender).ShouldBeConverted)
                ++_detailsMarkedForConvertionCount;
            else
                --_detailsMarkedForConvertionCount;
            OnPropertyChanged("ChangeAllMarksButtonContent");
            OnPropertyChanged("AreAllDetailsMarkedForConvertion");
        }

        /// <summary>
        /// Walks the visible tree breadth-first, appending each item's VisibleChildren to the list
        /// being iterated, and flushes every detail's pending edits. Details that report changes
        /// join _modifiedDetails.
        /// </summary>
        public bool SaveChanges()
        {
            List<IStandardStructureElementViewModel> allItems = ItemsSource.ToList();
            for (var i = 0; i < allItems.Count; i += 1) {
                IStandardStructureElementViewModel item = allItems[i];
                allItems.AddRange(item.VisibleChildren);
                var detailVm = item as StandardDetailViewModel;
                if (detailVm == null)
                    continue;
                if (detailVm.FlushChangesToEntity()) {
                    _modifiedDetails.Add(detailVm.StandardToirObject);
                }
            }

            // The &= operator evaluates Validate for every entity before combining results, so all
            // entities are checked and all broken-rule messages are gathered even after the first
            // failure.
            bool validationResult = true;
            List<string> brokenRulesDescriptions = new List<string>();
            StringBuilder validationErrorMessagesFormatBuilder = new StringBuilder();

            foreach (var entity in _modifiedDetails)
            {
                BrokenRuleArgs brokenRuleArgs;
                validationResult &= EntityHelper.Validate(entity, _expressionEvaluator, _expressionParsing, _expressionConverter, _expressionValidator, 
                    brokenRuleArgs = new BrokenRuleArgs(), null);
                // AddDistinct keeps one copy of a description shared by several entities, so each
                // message appears once in the error text.
                brokenRulesDescriptions.AddDistinct(brokenRuleArgs.Description);
            }

            foreach (var s in brokenRulesDescriptions)
            {
                validationErrorMessagesFormatBuilder.AppendLine(s);
            }

            if (!validationResult)
            {
                UiApplicationService.ShowMessage(validationErrorMessagesFormatBuilder.ToString(), "Ошибка при сохранении", ButtonsType.Ok, IconType.Error);
                return false;
            }
            // Any exception from saving is swallowed and reported as false, the same result as
            // failed validation.
            try {
                _uiEntityManager.SaveEntities(_modifiedDetails, true, false, null);
            } catch { return false; }
            return true;
        }

        
        #endregion

        #region Commands
        /// <summary>
        /// Toggles all marks. When all are marked it clears the marked ones. Otherwise it marks
        /// every visible convertable detail, and each change flows through the PropertyChanged
        /// handler into the counter.
        /// </summary>
        private void DoChangeAllMarks()
        {
            if (AreAllDetailsMarkedForConvertion)
            {
                foreach (var d in GetDetailsMarkedForConvertion())
                    d.ShouldBeConverted = false;            
            } else
            {
                foreach (var d in GetVisibleConvertableDetails())
                    d.ShouldBeConverted = true;
            }
        }

        /// <summary>
        /// Selection and marks are captured as entities rather than view models, because
        /// RefreshItems replaces the view models. They are matched back by entity after the
        /// rebuild.
        /// </summary>
        private void DoRefresh() {
            BaseStandardToirObject[] previousSelectedToO = SelectedItems.OfType<StandardDetailViewModel>()
                .Select(vm => vm.StandardToirObject).ToArray();

            BaseStandardToirObject[] previouslyMarkedToO = GetDetailsMarkedForConvertion()
                .Select(vm => vm.StandardToirObject).ToArray();

            IStandardStructureElementViewModel lastSelectedInTable = SelectedItem, currentItem = CurrentItem;

            RefreshStructureInfo();
            RefreshPasportCharacteristics();
            RefreshFactories();
            RefreshItems();
            SelectedItems.Clear();
            foreach (var dtvm in GetVisibleDetails()) {
                if(previousSelectedToO.Contains(dtvm.StandardToirObject))
                    SelectedItems.Add(dtvm);
                if(previouslyMarkedToO.Contains(dtvm.StandardToirObject))
                    dtvm.ShouldBeConverted = true;
            }

            // Current and selected items stay the same if those view models are among the restored
            // selection. Otherwise the last restored item is used, or null if nothing was
            // restored.
            CurrentItem = SelectedItems.Contains(currentItem) ? currentItem : SelectedItems.LastOrDefault();
            SelectedItem = SelectedItems.Contains(lastSelectedInTable) ? lastSelectedInTable : SelectedItems.LastOrDefault();
        }

        /// <summary>
        /// The form is disabled and the edit flag is set for the whole edit. The finally block
        /// restores both even if loading or editing throws.
        /// </summary>
        private void DoEditItem()
        {
            try
            {
                _itemIsEditing = true;
                FormIsEnabled = false;
                StandardDetailViewModel vm = (StandardDetailViewModel)SelectedItem;

                var entity = vm.StandardToirObject;
                // Requests the full entity from the entity manager when only part of it is loaded,
                // before its pending edits are flushed and the editor opens.
                if (!entity.IsFullLoaded)
                    _entityManager.GetEntity(entity.UID, entity.EntityType, true);
                // Pending grid edits are written to the entity before the editor opens, so the
                // editor works on current values and the entity is recorded for saving.
                if (vm.FlushChangesToEntity())
                    _modifiedDetails.Add(vm.StandardToirObject);
                vm.DoEditEntity();

            }
            finally
            {
                _itemIsEditing = false;
                FormIsEnabled = true;
            }
        }

        private bool CanEditItem()
        {
            return SelectedItem is StandardDetailViewModel && !_itemIsEditing;
        }

        /// <summary>
        /// Deletion happens only after the user confirms and the deletion succeeds. Only
        /// StandardDetailViewModel items in the selection are affected.
        /// </summary>
        private void DoDeleteItems()
        {
            var selectedItems = SelectedItems.OfType<StandardDetailViewModel>().ToArray();
            if (
                !UiApplicationService.ShowRemovalConfirmation(selectedItems, null, null, null)
                )
                return;
            List<IEntity> entities = selectedItems
                    .Select(i => i.StandardToirObject).ToList<IEntity>();
            var deleteEntitySuccess = EntityHelper.DeleteEntities(entities);
            if (!deleteEntitySuccess)
                return;
            // Deleted entities are dropped from the pending list so that SaveChanges and
            // RejectChanges no longer touch them.
            _modifiedDetails.RemoveAll(d => entities.Contains(d));

            // A top-level item is removed from ItemsSource, and any other item from its parent's
            // VisibleChildren.
            foreach (var si in selectedItems)
                ((si.Parent == null ? ItemsSource : si.Parent.VisibleChildren)).Remove(si);
        }

        private bool CanDeleteItems()
        {
            return SelectedItems.OfType<StandardDetailViewModel>().Any();
        }

        /// <summary>
        /// After a Yes answer, all new counters are saved in one call. Each affected detail is then
        /// marked as no longer convertable and its counters text is refreshed.
        /// </summary>
        private void DoConvertToResourceDetail() {
            string convertQuestionText = Resources.EditStandardDetailStructure_ConvertQuestion_Text;
            string convertQuestionCaption = Resources.EditStandardDetailStructure_ConvertQuestion_Caption;
            if (UiApplicationService.ShowMessageDialog(convertQuestionText, convertQuestionCaption, ButtonsType.YesNo, IconType.Question) != DalritorDialogResult.Yes)
                return;
            var countersToSave = GetCountersNeededForConvertionOfToirObjectsToResources().ToList();
            _uiEntityManager.SaveEntities(countersToSave.SelectMany(groupCounters => groupCounters), true, false, null);
            foreach (var vmSchetckLink in countersToSave) {
                vmSchetckLink.Key.IsConvertable = false;
                vmSchetckLink.Key.OnCountersAndResourcesStringPropertyChanged();
            }
        }

        /// <summary>
        /// Only marked details that have no Schetchik of their own are handled. For these, the
        /// counters of all parents whose Individualjnij_Ot_roditelya equals "Индивидуальный" are
        /// copied into new counters set to "От родителя". The new entities are created but not
        /// saved here.
        /// </summary>
        IEnumerable<IGrouping<StandardDetailViewModel, Schetchik>> GetCountersNeededForConvertionOfToirObjectsToResources() {
            var standardDetailsNeededForConvertion = GetDetailsMarkedForConvertion();
            var result = new List<KeyValuePair<StandardDetailViewModel, Schetchik>>();
            foreach (StandardDetailViewModel vmDetail in standardDetailsNeededForConvertion) {
                BaseStandardToirObject processingBaseStandardToirObject = vmDetail.StandardToirObject;
                if (!_entityManager.GetEntities<Schetchik>(Expression.Equal(Expression.EntityProperty("Tipovoj_AiKI"), processingBaseStandardToirObject))
                        .Any()) {
                    IEnumerable<StandardToirObjectWrapper> parents = processingBaseStandardToirObject.GetAllParents(_standardStructureInfo);
                    var filter = Expression.Equal(Expression.EntityProperty("Individualjnij_Ot_roditelya"), "Индивидуальный")
                            & Expression.In(Expression.EntityProperty("Tipovoj_AiKI"), parents.Select(p => p.Entity).ToArray());
                    foreach (Schetchik processingSchetchik in _entityManager.GetEntities<Schetchik>(filter)) {
                        // A copy is skipped if this detail already has a new counter with the same
                        // Spravochnik_schetchikov, so two parent counters that share a
                        // Spravochnik_schetchikov produce one copy.
                        if (result.Any(p => Equals(p.Value.Tipovoj_AiKI, processingBaseStandardToirObject)
                                && Equals(p.Value.Spravochnik_schetchikov, processingSchetchik.Spravochnik_schetchikov))) {
                            continue;
                        }
                        var schetchik = _entityManager.CreateEntity<Schetchik>();
                        string name = string.Format("{0} (\"{1}\")", processingSchetchik.Name, processingBaseStandardToirObject.Name);
                        // The combined name is cut to its first 100 characters. Example: parent
                        // counter name "A" and detail name "B" give A ("B"), which has 7
                        // characters and is kept whole.
                        name = name.Length > 100 ? name.Substring(0, 100) : name;
                        schetchik.Name = name;
                        schetchik.Individualjnij_Ot_roditelya = "От родителя";

                        schetchik.Spravochnik_schetchikov = processingSchetchik.Spravochnik_schetchikov;
                        schetchik.Tipovoj_AiKI = processingBaseStandardToirObject;
                        schetchik.Uchitivatj_garantiyu = processingSchetchik.Uchitivatj_garantiyu;
                        schetchik.Uchitivatj_PPR = processingSchetchik.Uchitivatj_PPR;
                        schetchik.Uchitivatj_SNE = processingSchetchik.Uchitivatj_SNE;

                        result.Add(new KeyValuePair<StandardDetailViewModel, Schetchik>(vmDetail, schetchik));
                    }
                }
            }
            // Grouped by detail view model so the caller can update each converted detail once
            // after saving.
            return result.GroupBy(pair => pair.Key, pair => pair.Value);
        }

        /// <summary>
        /// Lazy breadth-first walk over visible items. Example: a root R with children A and B,
        /// where A has a child C, is visited in the order R, A, B, C. The tree is reread on each
        /// enumeration.
        /// </summary>
        private IEnumerable<StandardDetailViewModel> GetDetailsMarkedForConvertion() {
            List<IStandardStructureElementViewModel> allItems = ItemsSource.ToList();
            for (var i = 0; i < allItems.Count; i += 1) {
                IStandardStructureElementViewModel item = allItems[i];
                allItems.AddRange(item.VisibleChildren);
                var detailVm = item as StandardDetailViewModel;
                if (detailVm != null && detailVm.ShouldBeConverted)
                    yield return detailVm;
            }
        }

        /// <summary>
        /// Uses the same breadth-first walk as above but yields details whose IsConvertable is set,
        /// whether or not they are marked.
        /// </summary>
        private IEnumerable<StandardDetailViewModel> GetVisibleConvertableDetails() {
            List<IStandardStructureElementViewModel> allItems = ItemsSource.ToList();
            for(var i = 0; i < allItems.Count; i += 1) {
                IStandardStructureElementViewModel item = allItems[i];
                allItems.AddRange(item.VisibleChildren);
                var detailVm = item as StandardDetailViewModel;
                if(detailVm != null && detailVm.IsConvertable)
                    yield return detailVm;
            }
        }

        /// <summary>
        /// Uses the same breadth-first walk and yields every detail view model. It supplies the
        /// handler subscriptions and the selection restore in DoRefresh.
        /// </summary>
        private IEnumerable<StandardDetailViewModel> GetVisibleDetails() {
            List<IStandardStructureElementViewModel> allItems = ItemsSource.ToList();
            for (var i = 0; i < allItems.Count; i += 1) {
                IStandardStructureElementViewModel item = allItems[i];
                allItems.AddRange(item.VisibleChildren);
                var detailVm = item as StandardDetailViewModel;
                if (detailVm != null)
                    yield return detailVm;
            }
        }
        #endregion

        #region ControlFacadeImplementation
        /// <summary>
        /// Returns null when nothing is selected. Otherwise it passes the selected object and its
        /// ancestor chain to the history view model.
        /// </summary>
        internal ViewResourceHistoryViewModel GetResourceHistoryViewModel() {
            if (SelectedItem == null)
                return null;

            IEnumerable<BaseStandardToirObject> parentsPath = GetParentsPath(SelectedItem);
            return new ViewResourceHistoryViewModel(SelectedItem.StandardToirObject, parentsPath, _entityManager);
        }

        /// <summary>
        /// Collects objects from the given node up to the top by following Parent links, starting
        /// with the node itself. Example: C under A under R gives [C, A, R].
        /// </summary>
        static IEnumerable<BaseStandardToirObject> GetParentsPath(IStandardStructureElementViewModel node)
        {
        	var result = new List<BaseStandardToirObject>();
            while (node != null) {
                result.Add(node.StandardToirObject);
                node = node.Parent;
            }
            return result;
        }

        #endregion

        #region Cancel
        /// <summary>
        /// Rolls back every entity whose edits were flushed since loading, including entities that
        /// were already saved.
        /// </summary>
        public void RejectChanges()
        {
            foreach (var vm in _modifiedDetails)
                (vm).RejectChanges();
        }
        #endregion
    }
}
