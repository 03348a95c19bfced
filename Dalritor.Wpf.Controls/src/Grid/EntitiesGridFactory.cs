/*
 * Builds WPF grid elements and their view models for collections of entities. Each grid-creating
 * method first checks whether the list view settings mark a predefined viewer. If they do, it
 * hands the repository to a custom viewer looked up by name. Otherwise it builds a grid view model
 * and wraps it in an EntitiesGrid whose inner control gets the entity type, the current list view
 * and a caption. The injected services are stored once and passed into each view model, and the
 * factory passes itself to view models that take it. Overloads that accept plain sequences copy
 * them into a list-backed repository before reaching the repository-based overload.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Documents;

namespace Dalritor.Wpf.Controls.Grid
{
    public class EntitiesGridFactory : IEntitiesGridFactory
    {
        /// <summary>
        /// Besides the repository factory and the custom viewer provider, which this class also
        /// calls itself, these services are only forwarded into view model constructors.
        /// </summary>
        private readonly ISqlAdapter _sqlAdapter;
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly ICustomCollectionViewersProvider _customCollectionViewersProvider;
        private readonly IEntityRepositoryFactory _entityRepositoryFactory;
        private readonly IWpfContextMenuService _contextMenuService;
        private readonly IConfigurationService _configurationService;
        private readonly IUIApplicationService _uiApplicationService;
        private readonly ISecurityService _securityService;
        private readonly IAppCommandService _appCommandService;
        private readonly IUIEntityManager _uiEntityManager;

        /// <summary>
        /// References are stored without null checks, so a missing service only fails once a view
        /// model or viewer uses it.
        /// </summary>
        public EntitiesGridFactory(ISqlAdapter sqlAdapter, IExpressionEvaluator expressionEvaluator, ICustomCollectionViewersProvider customCollectionViewersProvider, IEntityRepositoryFactory entityRepositoryFactory,
            IWpfContextMenuService contextMenuService, IConfigurationService configurationService, IUIApplicationService uiApplicationService, ISecurityService securityService, IAppCommandService appCommandService, IUIEntityManager uiEntityManager)
        {
            _sqlAdapter = sqlAdapter;
            _expressionEvaluator = expressionEvaluator;
            _customCollectionViewersProvider = customCollectionViewersProvider;
            _entityRepositoryFactory = entityRepositoryFactory;
            _contextMenuService = contextMenuService;
            _configurationService = configurationService;
            _uiApplicationService = uiApplicationService;
            _securityService = securityService;
            _appCommandService = appCommandService;
            _uiEntityManager = uiEntityManager;
        }


        /// <summary>
        /// Unlike the repository-based methods, this reads listViewSettings.IsPredefined directly,
        /// so listViewSettings must not be null. Entity type and caption come from the array's
        /// owner property, not from the view model.
        /// </summary>
        public FrameworkElement CreateGridForArray(IArrayType<IEntity> array, ListViewSettings listViewSettings, 
            IEntity parentEntity, IRuntimePropertyInfo displayProperty, IRuntimePropertyInfo parentProperty, IRefreshableControl parentControl, IEntityCommandFactory entityCommandFactory)
        {
            if (listViewSettings.IsPredefined)
            {
                // A predefined viewer for an array is always created synchronously and told to
                // load immediately.
                return CreateCustomViewer(_entityRepositoryFactory.GetListEntitiesRepository<IEntity>(array, listViewSettings, parentEntity), false, true);
            }
           // The array view model receives a smaller set of services than EntitiesGridViewModel:
           // no SQL adapter, expression evaluator, entity manager or factory reference.
           BaseEntitiesGridViewModel viewModel = new ArrayGridViewModel(array,displayProperty,listViewSettings,parentProperty,parentControl, parentEntity, _contextMenuService, _securityService,_entityRepositoryFactory, _appCommandService,_uiApplicationService,_configurationService);

            return new EntitiesGrid()
            {
                DataContext = viewModel,
                MainEntitiesGridControl =
                {
                    EntityType = array.OwnerProperty.GetDataType(),
                    CurrentListView = listViewSettings.View,
                    GridCaption = array.OwnerProperty.Caption,

                }
            };
        }


        /// <summary>
        /// Synchronous variant that loads immediately. Missing list view settings count as not
        /// predefined through the ?? false fallback, so such repositories get the standard grid.
        /// </summary>
        public FrameworkElement CreateGridWithDataStore(IEntitiesRepository<IEntity> entities, IRefreshableControl parentControl)
        {
            if (entities.ListViewFormSettingsProvider.ListViewSettings?.IsPredefined ?? false)
            {
                return CreateCustomViewer(entities, false, true);
            }

            // Rows are displayed through the presentation property of the collection's item type,
            // and no parent property is supplied.
            EntitiesGridViewModel viewModel = CreateEntitiesGridViewModel(entities, false,
                true, entities.Settings.CollectionItemEntityType.GetPresentationProperty(), null, parentControl);

            return CreateStandardGrid(entities, viewModel);
        }

        /// <summary>
        /// CurrentListView is null when the repository has no list view settings. The caption is
        /// taken from the view model's entity type rather than from the repository.
        /// </summary>
        public EntitiesGrid CreateStandardGrid(IEntitiesRepository<IEntity> entities, BaseEntitiesGridViewModel entitiesGridViewModel)
        {
            return new EntitiesGrid()
            {
                DataContext = entitiesGridViewModel,
                MainEntitiesGridControl =
                {
                    EntityType = entitiesGridViewModel.EntityType,
                    CurrentListView = entities.ListViewFormSettingsProvider.ListViewSettings?.View,
                    GridCaption = entitiesGridViewModel.EntityType.GetCaption(),
                }
            };
        }

        /// <summary>
        /// Callers reach this only after IsPredefined was true, so ListViewSettings is non-null
        /// here. Its PredefinedViewer name selects the viewer, and a missing PredefinedViewer would
        /// throw.
        /// </summary>
        private FrameworkElement CreateCustomViewer(IEntitiesRepository<IEntity> entities, bool isAsync, bool loadImmediately)
        {
            var customViewer = _customCollectionViewersProvider.GetCustomListViewEntityTypes(entities.ListViewFormSettingsProvider.ListViewSettings.PredefinedViewer.Name);
            // The second argument to CreateView is fixed at false on every path through this
            // factory.
            var viewer = customViewer.CreateView(entities, false, isAsync, loadImmediately);
            // In WPF a NaN Height or Width means automatic sizing. Together with the Stretch
            // alignments below, this lets the viewer fill whatever container hosts it.
            viewer.Height = double.NaN;
            viewer.Width = double.NaN;

            viewer.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Stretch);
            viewer.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
            return viewer;
        }

        /// <summary>
        /// Same flow as CreateGridWithDataStore, but both the custom viewer and the view model are
        /// created in async mode, still loading immediately.
        /// </summary>
        public UIElement CreateGridWithAsyncDataStore(IEntitiesRepository<IEntity> entities, IRefreshableControl parentControl)
        {
            if (entities.ListViewFormSettingsProvider.ListViewSettings?.IsPredefined ?? false)
            {
                return CreateCustomViewer(entities, true, true);
            }

            EntitiesGridViewModel viewModel = CreateEntitiesGridViewModel(entities,
                true, true, entities.Settings.CollectionItemEntityType.GetPresentationProperty(), null, parentControl);

            return CreateStandardGrid(entities, viewModel);
        }

        /// <summary>
        /// General form of the overload above: calling it with isAsync true and loadImmediately
        /// true gives the same result as the two-argument version.
        /// </summary>
        public UIElement CreateGridWithAsyncDataStore(IEntitiesRepository<IEntity> entities, bool isAsync,
            bool loadImmediately, IRefreshableControl parentControl)
        {
            if (entities.ListViewFormSettingsProvider.ListViewSettings?.IsPredefined??false)
            {
                return CreateCustomViewer(entities, isAsync, loadImmediately);
            }

            EntitiesGridViewModel viewModel = CreateEntitiesGridViewModel(entities, isAsync,
                loadImmediately, entities.Settings.CollectionItemEntityType.GetPresentationProperty(), null, parentControl);

            return CreateStandardGrid(entities, viewModel);
        }


        /// <summary>
        /// Convenience overload that always loads immediately.
        /// </summary>
        public EntitiesGridViewModel CreateEntitiesGridViewModel(IEnumerable<IEntity> entities, EntityType entityType, 
            IRefreshableControl parentControl)
        {
            return CreateEntitiesGridViewModel(entities, entityType, true, parentControl);
        }

        public EntitiesGridViewModel CreateEntitiesGridViewModel(IEnumerable<IEntity> entities, EntityType entityType, 
            bool loadImmediately, IRefreshableControl parentControl)
        {
            // ToList enumerates the sequence once, so a deferred query runs here and the
            // repository holds that snapshot rather than the live sequence.
            var list = entities.ToList();
            // The repository uses default settings built from entityType alone, and the resulting
            // view model is always synchronous.
            ListEntitiesRepository<IEntity> repo = _entityRepositoryFactory.GetListEntitiesRepositoryWithDefaultSettings(list, entityType,null);
            return CreateEntitiesGridViewModel(repo, false, loadImmediately, 
                entityType.GetPresentationProperty(), null, parentControl);
        }

        /// <summary>
        /// The entity type comes from listViewSettings, which must therefore be non-null. No parent
        /// control is passed, so the resulting grid has nothing to refresh above it.
        /// </summary>
        public EntitiesGridViewModel CreateEntitiesGridViewModel(IEnumerable<IEntity> entities, ListViewSettings listViewSettings, 
            bool loadImmediately, bool isAsync)
        {
            var list = entities.ToList();
            ListEntitiesRepository<IEntity> repo = _entityRepositoryFactory.GetListEntitiesRepository(list, listViewSettings.EntityType, listViewSettings,null);
            return CreateEntitiesGridViewModel(repo, isAsync, loadImmediately, 
                listViewSettings.EntityType.GetPresentationProperty(), null,null);
        }
        /// <summary>
        /// Every repository-based grid path in this factory ends here. Passing this lets the view
        /// model ask the same factory for nested grids.
        /// </summary>
        public EntitiesGridViewModel CreateEntitiesGridViewModel(IEntitiesRepository<IEntity> entities, bool isAsync,
            bool loadImmediately, IRuntimePropertyInfo displayProperty, IRuntimePropertyInfo parentProperty = null, IRefreshableControl parentControl = null)
        {
            return new EntitiesGridViewModel(entities, isAsync, loadImmediately, displayProperty,
                parentProperty, parentControl, _sqlAdapter, _expressionEvaluator, _contextMenuService, 
                _configurationService, _uiApplicationService, _securityService,_appCommandService, 
                this, _entityRepositoryFactory, _uiEntityManager);
        }

        /// <summary>
        /// Builds the simpler grid view model with the same services as EntitiesGridViewModel,
        /// passed in a different constructor order.
        /// </summary>
        public SimpleEntitiesGridViewModel CreateSimpleEntitiesGridViewModel(IEntitiesRepository<IEntity> entities, bool isAsync,
            bool loadImmediately, IRuntimePropertyInfo displayProperty, IRuntimePropertyInfo parentProperty,
            IRefreshableControl parentControl)
        {
            return new SimpleEntitiesGridViewModel(entities, isAsync, loadImmediately, displayProperty,
                parentProperty, parentControl, _sqlAdapter, _expressionEvaluator, _configurationService,
                _uiApplicationService, _securityService, _appCommandService, this, _contextMenuService, _entityRepositoryFactory, _uiEntityManager);
        } 
        /// <summary>
        /// Passes related entities alongside the repository into the document list view model. No
        /// async or immediate-load flags are passed here.
        /// </summary>
        public DocumentListControlViewModel CreateDocumentListControlViewModel(
            IEntitiesRepository<IEntity> entities, IEnumerable<IEntity> relatedEntities)
        {
            return new DocumentListControlViewModel(entities, relatedEntities, _sqlAdapter, _expressionEvaluator, _contextMenuService, 
                _configurationService, _uiApplicationService, _securityService, _appCommandService, this, _entityRepositoryFactory, _uiEntityManager);
        }
    }
}
