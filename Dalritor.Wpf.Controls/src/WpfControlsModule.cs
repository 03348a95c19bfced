/*
 * Defines a securable module that receives a security service, which it passes to the base class,
 * along with two command factories and search, expression and recent-action services kept in
 * read-only fields. The constructor only stores these dependencies, so nothing is wired up until
 * Initialize runs. Initialize connects each recent-action service to the factory or search-service
 * method that replays that kind of action. The stored fields are read only inside Initialize.
 */
using System.Windows;
using NLog;
using StructureMap;
using StructureMap.TypeRules;
using Dalritor.Core.Expressions;
using Dalritor.Core.Module;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.CommandFactories;
using Dalritor.Wpf.Controls.RecentActions;
using Dalritor.Wpf.Controls.Module;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.Wpf.Controls
{
	public class WpfControlsModule : UiSecurableModule
    {
        /// <summary>
        /// Each factory contributes one replay method, used as a handler; neither factory is called
        /// directly here.
        /// </summary>
        private readonly EntityCommandFactory _entityCommandFactory;
        private readonly EntitiesCommandFactory _entitiesCommandFactory;
        private readonly IEntityEditRecentActionService _entityEditRecentActionService;
        private readonly IShowEntitiesInTabRecentActionService _showEntitiesInTabRecentActionService;

        /// <summary>
        /// The search service supplies the replay handler for search actions, instead of a command
        /// factory doing so.
        /// </summary>
        private readonly ISearchEntityService _searchEntityService;

        private readonly ISearchEntityRecentActionService _searchEntityRecentActionService;

        private readonly IExpressionsInfoService _expressionsInfoService;

        /// <summary>
        /// Apart from the security service, all seven dependencies are stored as they are for later
        /// use in Initialize.
        /// </summary>
        public WpfControlsModule(ISecurityService securityService, EntityCommandFactory entityCommandFactory,
            EntitiesCommandFactory entitiesCommandFactory, IEntityEditRecentActionService entityEditRecentActionService,
            IShowEntitiesInTabRecentActionService showEntitiesInTabRecentActionService,
            ISearchEntityService searchEntityService, ISearchEntityRecentActionService searchEntityRecentActionService,
            IExpressionsInfoService expressionsInfoService)
            : base(securityService)
        {
            _entityCommandFactory = entityCommandFactory;
            _entitiesCommandFactory = entitiesCommandFactory;
            _entityEditRecentActionService = entityEditRecentActionService;
            _showEntitiesInTabRecentActionService = showEntitiesInTabRecentActionService;
            _searchEntityService = searchEntityService;
            _searchEntityRecentActionService = searchEntityRecentActionService;
            _expressionsInfoService = expressionsInfoService;
        }

        /// <summary>
        /// A new ModuleInfo is built on every read.
        /// </summary>
        public override IModuleInfo ModuleInfo => new ModuleInfo("WpfControlsModule", @"Компоненты WPF");

        /// <summary>
        /// Base initialization runs first, then expression info is initialized before any
        /// recent-action handlers are registered.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            _expressionsInfoService.Initialize();
            // Each recent-action service receives the method that replays its kind of action, so
            // saved actions of that type can be executed after startup.
            _entityEditRecentActionService.RegisterActionType(_entityCommandFactory
                .ExecuteEntityEditRecentAction);
            // Showing entities in a tab is replayed by the plural-entity factory, while editing
            // uses the single-entity factory.
            _showEntitiesInTabRecentActionService.RegisterActionType(_entitiesCommandFactory
                .ExecuteShowEntitiesInTabRecentAction);
            // Search actions are replayed through ShowSearchEntityControl, so a saved search
            // brings the search control up again.
            _searchEntityRecentActionService.RegisterActionType(_searchEntityService
                .ShowSearchEntityControl);
        }
    }
}
