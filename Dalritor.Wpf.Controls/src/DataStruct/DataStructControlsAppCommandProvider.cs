/*
 * Supplies the module's application commands, building a new list on each GetCommands call. The
 * update-all-calculated command is included only when it can execute and the commands
 * configuration has a description for the key "update_all_calculated". After it, one
 * ShowInstructionAppCommand is added per instruction returned for the current model,
 * authentication manager, entity manager and the current user's roles.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common.Commands;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.DataStruct.StructureProvider;
using Dalritor.Core.LongOperation;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct.Commands;

namespace Dalritor.Wpf.Controls.DataStruct
{
	public class DataStructControlsAppCommandProvider : IAppCommandProvider
	{
		private readonly IUIApplicationService _uiService;
		private readonly ISecurityService _securityService;
		/// <summary>
		/// Ties these commands to the module through the shared module name constant.
		/// </summary>
		public string Owner => DataStructControlsModule.MODULENAME;
		private readonly IStructureProvider _baseStructureProvider;
		private readonly IDataStructService _dataStructService;
		private readonly IEntityManager _entityManager;
		private readonly ISysUserRepository _sysUserRepository;
		private readonly ILongOperationExecutor _longOperationExecutor;
		private readonly IModelLogService _modelLogService;
		private readonly ICommandsConfigurationService _commandsConfigurationService;

		public DataStructControlsAppCommandProvider(
			IUIApplicationService uiService,
			ISecurityService securityService,
			IStructureProvider baseStructureProvider,
			IDataStructService dataStructService,
			IEntityManager entityManager,
			ISysUserRepository sysUserRepository,
			ILongOperationExecutor longOperationExecutor,
			IModelLogService modelLogService,
			ICommandsConfigurationService commandsConfigurationService)
		{
			_uiService = uiService;
			_securityService = securityService;
			_baseStructureProvider = baseStructureProvider;
			_dataStructService = dataStructService;
			_entityManager = entityManager;
			_sysUserRepository = sysUserRepository;
			_longOperationExecutor = longOperationExecutor;
			_modelLogService = modelLogService;
			_commandsConfigurationService = commandsConfigurationService;
		}

		public IEnumerable<IAppCommand> GetCommands()
		{
			var commands = new List<IAppCommand>();
			var commandUpdateAllCalculated = new UpdateAllCalculatedCommand(_securityService, _baseStructureProvider, _longOperationExecutor, _modelLogService, _uiService);
			// A missing description (null) drops the command even when CanExecute is true. Both
			// conditions must hold for it to be wrapped in a SecurableAppCommad.
			var commandDescription = _commandsConfigurationService.GetCommandDescription("update_all_calculated");
			//если комманда видима
			if(commandUpdateAllCalculated.CanExecute()&&commandDescription!=null)
				commands.Add(new SecurableAppCommad(DataStructControlsModule.MODULENAME, commandUpdateAllCalculated, commandDescription));
			// When there is no current user, the null-conditional passes a null UID to
			// GetUserRoles. The instruction list therefore depends on what the repository returns
			// for that case.
			commands.AddRange(InstructionEntity
				.GetInstuctions(_dataStructService.GetModel(), _securityService.AuthenticationManager, _entityManager, _sysUserRepository.GetUserRoles(_sysUserRepository.GetCurrentUser()?.UID)).Select(instruction => new ShowInstructionAppCommand(instruction, _longOperationExecutor, _uiService)));
			return commands;
		}
	}
}
