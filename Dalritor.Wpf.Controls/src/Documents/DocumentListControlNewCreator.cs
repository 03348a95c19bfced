/*
 * Factory that builds the document list presenter. It keeps the services the control needs and
 * passes them into each new DocumentListControlNew. Its name and caption come from the
 * DataPresenterControl attribute, and its toolbar command from the "DocumentControl_Wpf" command
 * description. The presenter is not created immediately and docks as a document.
 */
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Extensions;
using Dalritor.Core.Module;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Grid;
using Dalritor.Wpf.Controls.Module;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.Wpf.Controls.Documents
{
    /// <summary>
    /// The attribute arguments are identical to those on DocumentListControlNew, so creator and
    /// control report the same name and caption.
    /// </summary>
    [DataPresenterControl(10, "DocumentControl_Wpf", "DocumentListControl")]
    public class DocumentListControlNewCreator : ISingletonViewCreator<DocumentListControlNew>
    {
        private readonly IDataStructService _dataStructService;
        private readonly ICurrentDataService _currentDataService;
        private readonly IEntityManager _entityManager;
        private readonly IEntitiesGridFactory _entitiesGridFactory;
        private readonly IListViewSettingsService _listViewSettingsService;

        public DocumentListControlNewCreator(IDataStructService dataStructService, 
            ICurrentDataService currentDataService, IEntityManager entityManager, IEntitiesGridFactory entitiesGridFactory, 
            IUIApplicationService uiApplicationService, ICommandsConfigurationService commandsConfigurationService, IListViewSettingsService listViewSettingsService)
        {
            _dataStructService = dataStructService;
            _currentDataService = currentDataService;
            _entityManager = entityManager;
            _entitiesGridFactory = entitiesGridFactory;
            _listViewSettingsService = listViewSettingsService;
            
            // When no command description is found, ToolBarCommand stays null.
            var commandDescription = commandsConfigurationService.GetCommandDescription("DocumentControl_Wpf");
            if (commandDescription != null)
                ToolBarCommand = new PresenterAppCommand<DocumentListControlNew>(uiApplicationService, this, commandDescription);
        }

        /// <summary>
        /// Name and caption are read from the class attribute by reflection on every access.
        /// </summary>
        public string PresenterName => GetType().GetCustomAttribute<DataPresenterControlAttribute>(false).Name;

        public string PresenterCaption => GetType().GetCustomAttribute<DataPresenterControlAttribute>(false).Caption;

        public bool CreateImmediately => false;

        public DockStyle DefaultDockStyle => DockStyle.Document;

        public IAppCommand ToolBarCommand { get; } 

        public DocumentListControlNew CreateModulePresenter()
        {
            // Each call builds a new control, and each one makes its own subscription to the
            // current-data service.
            return new DocumentListControlNew(_dataStructService, _currentDataService, _entityManager, _entitiesGridFactory, _listViewSettingsService);
        }
    }
}
