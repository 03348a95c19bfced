/*
 * Factory that the module system uses to create the property panel on demand, docked on the right
 * by default. It keeps the services the panel needs and passes them to each new
 * EntityPropertyGrid. It wraps itself in a toolbar command only when the command configuration has
 * an "EntityPropertyGrid" entry.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.Module;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.Module;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Controls;
using System.Windows.Controls;

namespace Dalritor.Wpf.Controls.PropertyGridControl
{
    [DataPresenterControl(10, "EntityPropertyGrid", "Modules_PropertiesCaption")]
    public class EntityPropertyGridCreator : ISingletonViewCreator<EntityPropertyGrid>
    {
        private readonly ICurrentDataService _currentDataService;
        private readonly ISecurityService _securityService;

        public EntityPropertyGridCreator(ICurrentDataService currentDataService, ISecurityService securityService, IUIApplicationService uiApplicationService, ICommandsConfigurationService commandsConfigurationService)
        {
            _currentDataService = currentDataService;
            _securityService = securityService;

            var toolBarCommandDescription = commandsConfigurationService.GetCommandDescription("EntityPropertyGrid");
            // Without a configured description, ToolBarCommand stays null and no toolbar command
            // is offered.
            if (toolBarCommandDescription != null)
            {
                ToolBarCommand = new PresenterAppCommand<EntityPropertyGrid>(uiApplicationService, this, toolBarCommandDescription);
            }
        }

        public string PresenterName => "EntityPropertyGrid";

        public string PresenterCaption => "Окно свойств";

        public bool CreateImmediately => false;

        public Dalritor.Core.Components.DockStyle DefaultDockStyle => Dalritor.Core.Components.DockStyle.Right;

        public AppCommands.IAppCommand ToolBarCommand { get; }

        /// <summary>
        /// Returns a new control on each call, built with the services stored in this creator.
        /// </summary>
        public EntityPropertyGrid CreateModulePresenter()
        {
            return new EntityPropertyGrid(_currentDataService, _securityService);
        }
    }
}
