/*
 * Registers the log viewer as a singleton document presenter and builds its view, together with
 * its view model, from injected services. The DataPresenterControl attribute on the class supplies
 * the presenter name and caption, which the properties read back by reflection on each access. The
 * constructor keeps only the services the view model needs. It creates a toolbar command only when
 * the command configuration holds a description for the presenter.
 */
using DevExpress.Xpf.Core;

using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.Module;

using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Extensions;
using Dalritor.Core.Module;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.Grid;

namespace Dalritor.Wpf.Controls.Log
{
	[DataPresenterControl(20, "Logs_Wpf", "LogCaption")]
	public class LogViewControlCreator : ISingletonViewCreator<LogViewControl>
	{
		#region Fields
		private readonly ISysUserRepository _sysUserRepository;
		private readonly IEntitiesGridFactory _entitiesGridFactory;
		private readonly IDataStructService _dataStructService;
		private readonly IEntityRepositoryFactory _entityRepositoryFactory;
		private readonly IListViewSettingsService _listViewSettingsService;
		#endregion
		#region Constructors
		public LogViewControlCreator(IUIApplicationService uiApplicationService, ICommandsConfigurationService commandsConfigurationService, ISysUserRepository sysUserRepository, IEntitiesGridFactory entitiesGridFactory, IDataStructService dataStructService, IEntityRepositoryFactory entityRepositoryFactory, IListViewSettingsService listViewSettingsService)
		{
			_sysUserRepository = sysUserRepository;
			_entitiesGridFactory = entitiesGridFactory;
			_dataStructService = dataStructService;
			_entityRepositoryFactory = entityRepositoryFactory;
			_listViewSettingsService = listViewSettingsService;
			// The key is the same as the presenter name in the attribute. Without a configured
			// description, ToolBarCommand stays null.
			var toolBarCommandDescription = commandsConfigurationService.GetCommandDescription("Logs_Wpf");
			if (toolBarCommandDescription != null)
			{
				ToolBarCommand = new PresenterAppCommand<LogViewControl>(uiApplicationService, this, toolBarCommandDescription);
			}
		}
		#endregion

		#region ISingletonViewCreator<LogViewControl> implementation

		/// <summary>
		/// GetCustomAttribute returns null when the attribute is absent, so both the name and the
		/// caption depend on the attribute staying on this class.
		/// </summary>
		public string PresenterName => GetType().GetCustomAttribute<DataPresenterControlAttribute>(false).Name;

		public string PresenterCaption => GetType().GetCustomAttribute<DataPresenterControlAttribute>(false).Caption;

		public bool CreateImmediately => false;

		public DockStyle DefaultDockStyle => DockStyle.Document;

		public IAppCommand ToolBarCommand { get; }

		public LogViewControl CreateModulePresenter()
		{
			// Each call creates a new view model, whose constructor resets the filters to their
			// defaults.
			return new LogViewControl(new LogViewControlViewModel(_sysUserRepository, _entitiesGridFactory, _dataStructService, _entityRepositoryFactory, _listViewSettingsService));
		}
		#endregion
	}
}
