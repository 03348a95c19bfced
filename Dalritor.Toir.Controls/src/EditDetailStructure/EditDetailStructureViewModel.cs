/*
 * Holds the editable structure tree of one root object. Refresh asks the controller for a model,
 * wraps its root in a DetailViewModel that owns the nodes, and publishes that root through
 * DetailViewModels after a presenter builds the visible children. StructureType picks the
 * presenter, and the resource filter decides which nodes the presenter includes. Edits stay in the
 * nodes until SaveChanges flushes them into entities, then saves and deletes through the UI entity
 * manager and logs start, finish or error. The update events bracket each refresh, and the expand
 * event follows a successful one. Changing the layout or the filter rebuilds the visible items
 * without reloading.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Security;
using Dalritor.ModelServices;
using Dalritor.Toir.Controls.ViewResourceHistory;
using Dalritor.Toir.Entities.Commands;
using Dalritor.Toir.Entities.Controllers.EditDetailStructure;
using Dalritor.Toir.Entities.Dictionary;
using Dalritor.Toir.Entities.Documents;
using Dalritor.Toir.Entities.Log;
using Dalritor.Toir.Entities.Models.EditDetailStructure;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Commands;

namespace Dalritor.Toir.Controls.EditDetailStructure
{
    /// <summary>
    /// Модель представления формы "Структура изделия": дерево объектов, входящих в состав
    /// корневого объекта, с их датами установки, номерами и признаками. Правки копятся в узлах и
    /// записываются в сущности при сохранении.
    /// </summary>
    internal class EditDetailStructureViewModel : ViewModelBase
    {
        private readonly IEditDetailStructureController _editDetailStructureController;
        private readonly ISecurityService _securityService;
        private readonly IModelLogService _modelLogService;
        private readonly IGuiAircraftCommands _guiAircraftCommands;
        private readonly IDataStructService _dataStructService;
        private readonly IEntityManager _entityManager;
        private readonly IEntityCommandFactory _entityCommandFactory;
        private readonly IEntityRepositoryFactory _entityRepositoryFactory;
        private readonly IUIEntityManager _uiEntityManager;
        private readonly IExpressionParsing _expressionParsing;

        /// <summary>
        /// Replaced together with _rootDetailViewModel on each Refresh; the null checks further
        /// down cover the case where no root node exists.
        /// </summary>
        private EditDetailStructureModel _model;
        private DetailViewModel _rootDetailViewModel;
        /// <summary>
        /// Tree is the default, and any value other than Folders or Flat also falls to the tree
        /// presenter.
        /// </summary>
        private StructureType _structureType = StructureType.Tree;
        private bool _areItemsWithoutResourceVisible = true;
        private bool _changesSaved;

        public EditDetailStructureViewModel(BaseRealToirObject rootObject,
            EditDetailStructureMode mode,
            IEditDetailStructureController editDetailStructureController,
            IUIApplicationService uiApplicationService,
            ISecurityService securityService,
            IModelLogService modelLogService,
            IGuiAircraftCommands guiAircraftCommands,
            IDataStructService dataStructService,
            IEntityManager entityManager,
            IEntityCommandFactory entityCommandFactory,
            IEntityRepositoryFactory entityRepositoryFactory,
            IUIEntityManager uiEntityManager,
            IExpressionParsing expressionParsing,
            IWpfContextMenuService contextMenuService)
        {
            RootObject = rootObject ?? throw new ArgumentNullException(nameof(rootObject));
            Mode = mode;
            _editDetailStructureController = editDetailStructureController;
            UiApplicationService = uiApplicationService;
            _securityService = securityService;
            _modelLogService = modelLogService;
            _guiAircraftCommands = guiAircraftCommands;
            _dataStructService = dataStructService;
            _entityManager = entityManager;
            _entityCommandFactory = entityCommandFactory;
            _entityRepositoryFactory = entityRepositoryFactory;
            _uiEntityManager = uiEntityManager;
            _expressionParsing = expressionParsing;
            ContextMenuService = contextMenuService;

            // Save is enabled only while NeedSave is true. The button re-reads it only when
            // OnCanExecuteChanged is raised, which this class does after saving, refreshing and
            // editing.
            SaveCommand = new RelayCommand(() => SaveChanges(), () => NeedSave);
            RefreshCommand = new RelayCommand(Refresh);
            CheckCompleteCommand = new RelayCommand(() => _guiAircraftCommands.CheckCompletness(RootObject));
            // Edit needs the first selected item to be a detail node; the handler below
            // re-evaluates this on every change of the selection collection.
            EditItemCommand = new RelayCommand(EditSelectedItem, () => SelectedItems.FirstOrDefault() is DetailViewModel);
            SelectedItems.CollectionChanged += (sender, e) => EditItemCommand.OnCanExecuteChanged();

            // The tree is loaded in the constructor, so the controller and every service passed in
            // must already work at this point.
            Refresh();
        }

        public IUIApplicationService UiApplicationService { get; }

        public IWpfContextMenuService ContextMenuService { get; }

        public BaseRealToirObject RootObject { get; }

        public EditDetailStructureMode Mode { get; }

        /// <summary>
        /// The tree is shown in its real hierarchy, grouped by folders, or flat.
        /// </summary>
        public StructureType StructureType
        {
            get => _structureType;
            set
            {
                // The rebuild runs only when SetPropertyValue reports that the value actually
                // changed.
                if (SetPropertyValue(ref _structureType, value, nameof(StructureType)))
                {
                    RebuildVisibleItems();
                }
            }
        }

        /// <summary>
        /// When false, only the objects with resources (and the nodes leading to them) are shown.
        /// </summary>
        public bool AreItemsWithoutResourceVisible
        {
            get => _areItemsWithoutResourceVisible;
            set
            {
                if (SetPropertyValue(ref _areItemsWithoutResourceVisible, value, nameof(AreItemsWithoutResourceVisible)))
                {
                    RebuildVisibleItems();
                }
            }
        }

        /// <summary>
        /// The root has a storage site, so its components get an install date on the aircraft as
        /// well.
        /// </summary>
        public bool IsRootHaveStorageSite => RootObject.StorageSite != null;

        /// <summary>
        /// Without a model, tomorrow's date is the upper bound for install dates.
        /// </summary>
        public DateTime MaximumInstallDate => _model?.MaximumInstallDate ?? DateTime.Today.AddDays(1);

        public KlassifikatorPriznakovPasporta[] PassportCharacteristics => _model?.PassportCharacteristics;

        /// <summary>
        /// Base document offered by default when resources are added from this form.
        /// </summary>
        public BaseDocument DefaultBaseDocument { get; set; }

        public ObservableList<IStructureElementViewModel> DetailViewModels { get; } = new ObservableList<IStructureElementViewModel>();

        public ObservableCollection<IStructureElementViewModel> SelectedItems { get; } = new ObservableCollection<IStructureElementViewModel>();

        public RelayCommand SaveCommand { get; }

        public RelayCommand RefreshCommand { get; }

        public RelayCommand CheckCompleteCommand { get; }

        public RelayCommand EditItemCommand { get; }

        /// <summary>
        /// Some node of the tree has changes that are not written yet.
        /// </summary>
        public bool NeedSave => _rootDetailViewModel != null && _rootDetailViewModel.HasChanges;

        /// <summary>
        /// The last save went through; a refresh starts anew.
        /// </summary>
        public bool ChangesSaved
        {
            get => _changesSaved;
            private set => SetPropertyValue(ref _changesSaved, value, nameof(ChangesSaved));
        }

        public event Action DetailViewModelsUpdateBegun;

        public event Action DetailViewModelsUpdateEnded;

        public event Action DetailsTreeShouldBeExpanded;

        /// <summary>
        /// Static: the history view model depends only on the object and the entity manager passed
        /// in, not on this instance.
        /// </summary>
        public static ViewResourceHistoryViewModel GetResourceHistoryViewModel(BaseRealToirObject toirObject, IEntityManager entityManager)
        {
            return new ViewResourceHistoryViewModel(toirObject, entityManager);
        }

        /// <summary>
        /// Writes the edits of all nodes into their entities, saves the changed entities and
        /// deletes the ones marked as deleted. Returns false when a node could not take its edits
        /// or the save failed; nothing is saved then.
        /// </summary>
        public bool SaveChanges()
        {
            // With no tree there is nothing to write, and that counts as success.
            if (_rootDetailViewModel == null)
            {
                return true;
            }

            // FlushChanges(true, ...) writes the node edits into their entities and returns the
            // changed ones; when success is false, the method returns before any logging or
            // saving.
            var changedEntities = _rootDetailViewModel.FlushChanges(true, out var success).ToList();
            if (!success)
            {
                ChangesSaved = false;
                return false;
            }

            // Deleted entities are gathered only after a successful flush; saving runs before
            // deleting.
            var deletedEntities = _rootDetailViewModel.GetDeletedEntities().ToList();
            _modelLogService.AddLogAction(LogAction.ToirCustomMethod,
                ToirLogMessage.GetMessage(ToirLogAction.RealDetailsEdit, ToirLogActionStage.Start, RootObject, string.Empty));
            // An exception from saving or deleting is logged as an error, shown to the user, and
            // reported as false with ChangesSaved cleared.
            try
            {
                if (changedEntities.Any())
                {
                    _uiEntityManager.SaveEntities(changedEntities);
                }

                if (deletedEntities.Any())
                {
                    _uiEntityManager.DeleteEntities(deletedEntities);
                }
            }
            catch (Exception exception)
            {
                _modelLogService.AddLogAction(LogAction.ToirCustomMethod,
                    ToirLogMessage.GetMessage(ToirLogAction.RealDetailsEdit, ToirLogActionStage.Error, RootObject, exception.Message));
                UiApplicationService.ShowMessage(exception.Message, "Ошибка при сохранении", ButtonsType.Ok, IconType.Error);
                ChangesSaved = false;
                return false;
            }

            _modelLogService.AddLogAction(LogAction.ToirCustomMethod,
                ToirLogMessage.GetMessage(ToirLogAction.RealDetailsEdit, ToirLogActionStage.Finish, RootObject));
            // ChangesSaved stays true until the next Refresh clears it; the save command is
            // re-evaluated so the button reflects NeedSave after the save.
            ChangesSaved = true;
            SaveCommand.OnCanExecuteChanged();
            return true;
        }

        /// <summary>
        /// Undoes the edits already written into the entities of the tree.
        /// </summary>
        public void RejectChanges()
        {
            if (_rootDetailViewModel == null)
            {
                return;
            }

            // The entities are obtained by flushing the node edits once more, and the success flag
            // is ignored. RejectChanges is then called on each entity returned.
            foreach (var entity in _rootDetailViewModel.FlushChanges(true, out _))
            {
                entity.RejectChanges();
            }
        }

        /// <summary>
        /// Reads the structure of the root object again and rebuilds the tree; the selected
        /// objects are selected again when they are still in it.
        /// </summary>
        private void Refresh()
        {
            // The selected objects are remembered instead of the nodes, because Refresh replaces
            // every node. Selection is restored by matching ToirObject with Contains, which uses
            // Equals.
            var selectedObjects = SelectedItems.OfType<DetailViewModel>().Select(item => item.ToirObject).ToArray();

            // The begin and end events bracket the rebuild. The finally block raises the end event
            // even if GetModel or node construction throws. The notifications and the expand
            // request after it run only when no exception was thrown.
            DetailViewModelsUpdateBegun?.Invoke();
            try
            {
                _model = _editDetailStructureController.GetModel(RootObject, Mode);
                // The root node gets this view model as its owner and a null parent.
                _rootDetailViewModel = new DetailViewModel(this, _model.RootDetailModel, null, UiApplicationService, _securityService,
                    _modelLogService, _guiAircraftCommands, _dataStructService, _entityManager, _entityCommandFactory,
                    _entityRepositoryFactory, _uiEntityManager, _expressionParsing);
                // A freshly loaded tree has no saved edits, so the flag left by an earlier save is
                // cleared.
                ChangesSaved = false;
                RebuildVisibleItems();

                SelectedItems.Clear();
                foreach (var item in GetAllDetailViewModels().Where(item => selectedObjects.Contains(item.ToirObject)))
                {
                    SelectedItems.Add(item);
                }
            }
            finally
            {
                DetailViewModelsUpdateEnded?.Invoke();
            }

            // Properties read from the model are announced only after the tree and the selection
            // are in place.
            OnPropertyChanged(nameof(PassportCharacteristics));
            OnPropertyChanged(nameof(MaximumInstallDate));
            SaveCommand.OnCanExecuteChanged();
            DetailsTreeShouldBeExpanded?.Invoke();
        }

        private void RebuildVisibleItems()
        {
            if (_rootDetailViewModel == null)
            {
                return;
            }

            // The presenter must be set on the root before BuildVisibleChildren, which builds the
            // visible children with the resource filter.
            switch (StructureType)
            {
                case StructureType.Folders:
                    _rootDetailViewModel.Presenter = new FolderStructurePresenter(this);
                    break;
                case StructureType.Flat:
                    _rootDetailViewModel.Presenter = new FlatStructurePresenter();
                    break;
                default:
                    _rootDetailViewModel.Presenter = new TreeStructurePresenter();
                    break;
            }

            _rootDetailViewModel.BuildVisibleChildren(AreItemsWithoutResourceVisible);
            // DetailViewModels always holds exactly one element, the root node; the visible
            // children hang beneath it.
            DetailViewModels.ReplaceContents(new IStructureElementViewModel[] { _rootDetailViewModel });
        }

        private void EditSelectedItem()
        {
            (SelectedItems.FirstOrDefault() as DetailViewModel)?.DoEditEntity();
            // Editing may change the node's data, so the save command's enabled state is checked
            // again.
            SaveCommand.OnCanExecuteChanged();
        }

        /// <summary>
        /// Breadth-first walk: the list grows while it is being read, so the index loop also
        /// reaches the children added in earlier steps. For example, a root with children c1 and
        /// c2, where c1 has a child g1, gives [root, c1, c2, g1].
        /// </summary>
        private System.Collections.Generic.IEnumerable<DetailViewModel> GetAllDetailViewModels()
        {
            var result = new System.Collections.Generic.List<DetailViewModel> { _rootDetailViewModel };
            for (var i = 0; i < result.Count; i++)
            {
                result.AddRange(result[i].Children);
            }

            return result;
        }
    }
}
