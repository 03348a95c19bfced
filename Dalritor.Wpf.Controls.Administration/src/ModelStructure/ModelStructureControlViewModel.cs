/*
 * Builds and maintains a tree of the model's entity types for the model structure tab and opens a
 * type in the type editor. Load reads the model and the type editor pages once, then CreateItem
 * recursively turns each root type and its inherited types into EntityTypeViewModel items with
 * counts, descriptions and one column value from each page. Find walks the tree depth first to
 * select a type and expand its branch. EditType builds the editor's view model from the services
 * held here, shows the window, then reloads the tree and finds the edited type again, because Load
 * replaces every item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using Dalritor.Core;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityTypeTriggers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StructureProvider;
using Dalritor.Core.Dependency;
using Dalritor.Core.LongOperation;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.Security;
using Dalritor.Core.Services;
using Dalritor.Wpf.Controls.CommandFactories;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.StatusBar;
using Dalritor.Wpf.Controls.TypeEditors;

namespace Dalritor.Wpf.Controls.ModelStructure
{
    /// <summary>
    /// View model of the model structure tab: the entity types of the model as a tree by
    /// inheritance, with what is defined for each type (properties, edit form, list views,
    /// triggers and the columns of the type editor pages). A type is opened in the type editor
    /// from here.
    /// </summary>
    public class ModelStructureControlViewModel : ViewModelBase
    {
        /// <summary>
        /// Most of these services are only passed on to the type editor's view model in EditType.
        /// </summary>
        private readonly IDataStructService _dataStructService;
        private readonly ISecurityService _securityService;
        private readonly IDesignerFormService _designerFormService;
        private readonly IListViewSettingsService _listViewSettingsService;
        private readonly IUIApplicationService _uiService;
        private readonly ITriggersService _triggersService;
        private readonly IEntityTypeEditorService _entityTypeEditorService;
        private readonly IEntityManager _entityManager;
        private readonly ILongOperationExecutor _longOperationExecutor;
        private readonly ITimerEventService _timerEventService;
        private readonly ISqlAdapter _sqlAdapter;
        private readonly IStructureProvider _baseStructureProvider;
        private readonly IStatusBarFactory _statusBarFactory;
        private readonly IEntityIconTable _entityIconTable;
        private readonly IDalritorDependencyService _dalritorDependencyService;
        private readonly ISystemSettings _systemSettings;
        private EntityTypeViewModel _currentItem;

        public ModelStructureControlViewModel(IDataStructService dataStructService, ISecurityService securityService,
            IWpfContextMenuService wpfContextMenuService, IDesignerFormService designerFormService,
            IListViewSettingsService listViewSettingsService, IUIApplicationService uiService, ITriggersService triggersService,
            IEntityTypeEditorService entityTypeEditorService, IEntityManager entityManager,
            ICommandsConfigurationService commandsConfigurationService, ISearchEntityService searchEntityService,
            ILongOperationExecutor longOperationExecutor, IEntityTypeCommandFactory entityTypeCommandFactory,
            ITimerEventService timerEventService, ISqlAdapter sqlAdapter, IStructureProvider baseStructureProvider,
            IStatusBarFactory statusBarFactory, IEntityIconTable entityIconTable, IDalritorDependencyService dalritorDependencyService,
            IModelLogService modelLogService, IConfigurationService configurationService, ISystemSettings systemSettings)
        {
            _dataStructService = dataStructService;
            _securityService = securityService;
            ContextMenuService = wpfContextMenuService;
            _designerFormService = designerFormService;
            _listViewSettingsService = listViewSettingsService;
            _uiService = uiService;
            _triggersService = triggersService;
            _entityTypeEditorService = entityTypeEditorService;
            _entityManager = entityManager;
            _longOperationExecutor = longOperationExecutor;
            _timerEventService = timerEventService;
            _sqlAdapter = sqlAdapter;
            _baseStructureProvider = baseStructureProvider;
            _statusBarFactory = statusBarFactory;
            _entityIconTable = entityIconTable;
            _dalritorDependencyService = dalritorDependencyService;
            ConfigurationService = configurationService;
            _systemSettings = systemSettings;

            // The command can run only when an item is current and has an entity type.
            EditTypeCommand = new RelayCommand(() => EditType(CurrentItem?.EntityType), () => CurrentItem?.EntityType != null);
        }

        public IWpfContextMenuService ContextMenuService { get; }

        public IConfigurationService ConfigurationService { get; }

        /// <summary>
        /// False until the first Load finishes; a Load that throws leaves it unchanged.
        /// </summary>
        public bool Loaded { get; private set; }

        /// <summary>
        /// The types without a base type; the others hang below their base type.
        /// </summary>
        public ObservableCollection<EntityTypeViewModel> Items { get; } = new ObservableCollection<EntityTypeViewModel>();

        public EntityTypeViewModel CurrentItem
        {
            get => _currentItem;
            set
            {
                SetPropertyValue(ref _currentItem, value, nameof(CurrentItem));
                // Whether the command can run depends on CurrentItem, so it is checked again on
                // each change.
                EditTypeCommand.OnCanExecuteChanged();
            }
        }

        /// <summary>
        /// Opens the current type in the type editor.
        /// </summary>
        public RelayCommand EditTypeCommand { get; }

        public void Load()
        {
            // Clearing first makes Load a full rebuild, which drops all earlier items, expansion
            // and selection.
            Items.Clear();
            var model = _dataStructService.GetModel();
            // The pages are read once into a list and passed down the whole recursion, so every
            // item is built from the same pages.
            var pages = _entityTypeEditorService.GetEntityTypeEditorPages().ToList();
            foreach (var entityType in model.GetEntityTypes().Where(it => it.BaseEntityType == null).OrderBy(it => it.DisplayName))
            {
                Items.Add(CreateItem(entityType, model, pages));
            }
            Loaded = true;
        }

        /// <summary>
        /// Selects the type in the tree and expands the branch that leads to it.
        /// </summary>
        public void Find(EntityType entityType)
        {
            var path = new List<EntityTypeViewModel>();
            // The path runs from a root down to the found item itself, so that item is expanded
            // too; for A > B > C, finding C expands A, B and C and makes C current. When the type
            // is not in the tree, nothing changes.
            if (FindPath(Items, entityType, path))
            {
                foreach (var item in path)
                {
                    item.IsExpanded = true;
                }
                CurrentItem = path.Last();
            }
        }

        /// <summary>
        /// The commands that the type editor pages add to the model structure ribbon.
        /// </summary>
        public IEnumerable<BarItem> GetAdditionalCommands()
        {
            // A page contributes its command only if it has one and the user holds the Execute
            // right on the page's security object.
            return _entityTypeEditorService.GetEntityTypeEditorPages()
                .Where(page => page.EditCommandItem != null && _securityService.IsSecurityAllowed(page.GetSoid(), SecurityRightTypes.Execute, false))
                .Select(page => page.EditCommandItem)
                .ToList();
        }

        /// <summary>
        /// The columns that the type editor pages add to the tree; each shows the value the page
        /// put into the item's AdditionalInfo.
        /// </summary>
        public IEnumerable<TreeListColumn> GetAdditionalColumns()
        {
            // Columns are taken from every page that has one, with no rights check, unlike the
            // commands above.
            return _entityTypeEditorService.GetEntityTypeEditorPages()
                .Where(page => page.ModelStructureColumn != null)
                .Select(page => page.ModelStructureColumn)
                .ToList();
        }

        private EntityTypeViewModel CreateItem(EntityType entityType, Dalritor.Core.DataStruct.CustomModel.IModel model, List<IEntityTypeEditorPage> pages)
        {
            // The two counts come from GetProperties with false and with true; 3 and 10 give "3 /
            // 10", and the names in the description come from the second call.
            var ownProperties = entityType.GetProperties(false).Count();
            var allProperties = entityType.GetProperties(true).ToList();
            var listViews = _listViewSettingsService.GetSettings(entityType, false).ToList();
            // Icon stays null when the type has no icon id or no icon is found for that id.
            var iconId = MetaProperty.GetValue<int?>(entityType, EntityType.IconMetaProperty);

            var item = new EntityTypeViewModel(entityType)
            {
                Name = entityType.Name,
                Id = entityType.Id,
                DisplayName = entityType.DisplayName,
                Description = entityType.Description,
                Icon = iconId.HasValue ? _entityIconTable.GetIconById(iconId)?.Bitmap : null,
                IsSystem = entityType.IsSystemOnly(),
                IsAbstract = entityType.IsAbstractType(),
                IsTableType = entityType.IsTableType(),
                IsBrowsable = entityType.IsBrowsable(),
                PropertiesCount = $"{ownProperties} / {allProperties.Count}",
                PropertiesDescription = string.Join(", ", allProperties.Select(it => it.Name)),
                EditFormsCount = string.IsNullOrEmpty(_designerFormService.GetFormString(entityType)) ? 0 : 1,
                NewListViewSettingsCount = listViews.Count,
                NewListViewSettingsDescription = string.Join(", ", listViews.Select(it => it.Caption)),
                Order = EntityOrderMetaProperty.GetEntityOrder(entityType),
                Category = UIMetaProperty.GetCategory(entityType),
                TriggerCount = _triggersService.GetTriggerCount(entityType)
            };

            // Each page may add one value under its own key; a later page with the same key
            // overwrites an earlier one.
            foreach (var page in pages)
            {
                var info = page.GetModelStructureColumnInfo(entityType);
                if (info != null)
                {
                    item.AdditionalInfo[info.Item1] = info.Item2;
                }
            }
            // Raised once after all pages have been asked, not after each value.
            item.RaiseAdditionalInfoChanged();

            // The children are the types that GetInheritedTypes returns for this type's name,
            // sorted by display name and built the same way, so the recursion ends at types with
            // no inherited types.
            foreach (var childType in model.GetInheritedTypes(entityType.Name).OrderBy(it => it.DisplayName))
            {
                item.Children.Add(CreateItem(childType, model, pages));
            }
            return item;
        }

        private static bool FindPath(IEnumerable<EntityTypeViewModel> items, EntityType entityType, List<EntityTypeViewModel> path)
        {
            // Depth first with backtracking: an item is pushed before its subtree is searched and
            // popped when nothing matches there, so on success the path holds exactly the chain
            // from the root to the match.
            foreach (var item in items)
            {
                path.Add(item);
                // Types are compared with ==, and the first match in tree order wins.
                if (item.EntityType == entityType || FindPath(item.Children, entityType, path))
                {
                    return true;
                }
                path.RemoveAt(path.Count - 1);
            }
            return false;
        }

        /// <summary>
        /// The editor window works on the type of the current model; after it closes the tree is
        /// loaded again, since the type, its forms or its lists may have changed.
        /// </summary>
        private void EditType(EntityType entityType)
        {
            if (entityType == null)
            {
                return;
            }

            // A new editor view model is built for each edit.
            var viewModel = new EntityTypeEditorViewModel(_securityService, _entityTypeEditorService, entityType, _entityManager,
                _dataStructService, _longOperationExecutor, _uiService, _timerEventService, _sqlAdapter, _baseStructureProvider,
                _statusBarFactory, _dalritorDependencyService, _systemSettings);
            var window = new EntityTypeEditorWindow { DataContext = viewModel };
            // Init runs before the dialog is shown.
            window.Init();
            _uiService.ShowWpfDialog(window);

            // Load has replaced every item, so Find is needed to select the edited type and expand
            // its branch again.
            Load();
            Find(entityType);
        }
    }
}
