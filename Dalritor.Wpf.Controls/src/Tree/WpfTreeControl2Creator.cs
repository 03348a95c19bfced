/*
 * Builds the catalog tree presenter and registers it under the key "NewCatalogTree_Wpf". The
 * constructor keeps the services that the view model needs. It also builds a toolbar command bound
 * to this creator, but only when a command description exists for that key. CreateModulePresenter
 * passes the stored services into a view model and sets it as the new control's DataContext.
 * WpfTreeControlAppCommandProvider finds the control with the same key string through
 * GetWpfControl. The attribute, the constructor lookup and that provider must therefore keep the
 * same key.
 */
using Dalritor.Core.Module;
using Dalritor.Core.Extensions;
using Dalritor.Core.Components;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Module;
using StructureMap;
using Dalritor.Core.DataStruct.StandardEntities.UserProfiles;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataTree.TreeLoaders.CatalogTreeLoader;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Core.DataStruct.Converters;
using Dalritor.Core.DataTree.TreeLoaders;

namespace Dalritor.Wpf.Controls.Tree
{
    /// <summary>
    /// PresenterName and PresenterCaption read their strings back from this attribute at run time,
    /// so editing these arguments changes what those properties return.
    /// </summary>
    [DataPresenterControl(1, "NewCatalogTree_Wpf", "NewCatalogsTree")]
    public class WpfTreeControl2Creator : ISingletonViewCreator<WpfTreeControl2>
    {
        /// <summary>
        /// Apart from the constructor assignments, these fields are read only in
        /// CreateModulePresenter, which forwards them to each new view model.
        /// </summary>
        private readonly IUIApplicationService        _uiApplicationService;
        private readonly IUserProfileManager          _userProfileManager;
        private readonly IConfigurationService        _configurationService;
        private readonly IDataStructService           _dataStructService;
        private readonly IEntityManager               _entityManager;
        private readonly IExpressionParsing           _expressionParsing;
        private readonly IEntityCommandFactory        _entityCommandFactory;
        private readonly IWpfContextMenuService        _wpfContextMenuService;
        private readonly IEntityRepositoryFactory     _entityRepositoryFactory;
        private readonly ICatalogTreeLoader           _catalogTreeLoader;
        private readonly IAppCommandService           _appCommandService;
        private readonly IEntitiesCommandFactory      _entitiesCommandFactory;
        private readonly IListViewSettingsService     _listViewSettingsService;
        private readonly IPropertyHierarchyConverter  _propertyHierarchyConverter;
        private readonly IEntityIconTable             _entityIconTable;

        /// <summary>
        /// commandsConfigurationService is used only inside this constructor for the toolbar lookup
        /// and is not stored in a field.
        /// </summary>
        public WpfTreeControl2Creator(IUIApplicationService        uiApplicationService,
                                      ICommandsConfigurationService commandsConfigurationService,
                                      IUserProfileManager          userProfileManager,
                                      IConfigurationService        configurationService,
                                      IDataStructService           dataStructService,
                                      IEntityManager               entityManager,
                                      IExpressionParsing           expressionParsing,
                                      IEntityCommandFactory        entityCommandFactory,
                                      IWpfContextMenuService        wpfContextMenuService,
                                      IEntityRepositoryFactory     entityRepositoryFactory,
                                      ICatalogTreeLoader           catalogTreeLoader,
                                      IAppCommandService           appCommandService,
                                      IEntitiesCommandFactory      entitiesCommandFactory,
                                      IListViewSettingsService     listViewSettingsService,
                                      IPropertyHierarchyConverter  propertyHierarchyConverter,
                                      IEntityIconTable             entityIconTable)
        {
            _uiApplicationService=uiApplicationService;
            _userProfileManager=userProfileManager;
            _configurationService=configurationService;
            _dataStructService=dataStructService;
            _entityManager=entityManager;
            _expressionParsing=expressionParsing;
            _entityCommandFactory=entityCommandFactory;
            _wpfContextMenuService=wpfContextMenuService;
            _entityRepositoryFactory=entityRepositoryFactory;
            _catalogTreeLoader=catalogTreeLoader;
            _appCommandService = appCommandService;
            _entitiesCommandFactory = entitiesCommandFactory;
            _listViewSettingsService = listViewSettingsService;
            _propertyHierarchyConverter = propertyHierarchyConverter;
            _entityIconTable = entityIconTable;

            // When no description is configured for the key, ToolBarCommand keeps its default of
            // null, so anything that reads it must allow for a missing command.
            var cd=commandsConfigurationService.GetCommandDescription("NewCatalogTree_Wpf");
            if(cd!=null)
                ToolBarCommand=new PresenterAppCommand<WpfTreeControl2>(uiApplicationService, this, cd);
        }

        /// <summary>
        /// The attribute is looked up through reflection on every access rather than cached.
        /// </summary>
        public string PresenterName=>GetType().GetCustomAttribute<DataPresenterControlAttribute>(false).Name;

        /// <summary>
        /// Uses the same attribute lookup as PresenterName, but returns the caption string.
        /// </summary>
        public string PresenterCaption
            => GetType().GetCustomAttribute<DataPresenterControlAttribute>(false).Caption;

        public bool CreateImmediately=>true;

        public DockStyle DefaultDockStyle=>DockStyle.Top;

        public IAppCommand ToolBarCommand {get;}

        /// <summary>
        /// Each call creates a new control and a new view model. In the argument list,
        /// _entityIconTable comes before _propertyHierarchyConverter, which is the reverse of the
        /// field order. Keep the list matched to the view model constructor's parameter order when
        /// editing it.
        /// </summary>
        public WpfTreeControl2 CreateModulePresenter()
            => new WpfTreeControl2
            {
                DataContext = new
                    WpfTreeControlViewModel(_userProfileManager, _uiApplicationService, _configurationService,
                                            _dataStructService, _entityManager, _expressionParsing,
                                            _entityCommandFactory, _wpfContextMenuService, _entityRepositoryFactory, _catalogTreeLoader, _appCommandService, _entitiesCommandFactory, _listViewSettingsService, _entityIconTable, _propertyHierarchyConverter)
            };
    }
}
