/*
 * Module that registers the data-structure UI under the name DataStructControlsModule with the
 * security service. On Initialize it first adds or updates the user-profile security objects
 * through the SQL adapter and data-struct service, and only then runs the base module
 * initialization.
 */
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities.UserProfiles;
using Dalritor.Core.Module;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.Module;

namespace Dalritor.Wpf.Controls.DataStruct
{
	public class DataStructControlsModule : UiSecurableModule
	{
		private readonly ISqlAdapter _sqlAdapter;
		private readonly IDataStructService _dataStructService;
		private readonly ModuleInfo _moduleInfo = new ModuleInfo(MODULENAME, "Модуль работы с данными");
		/// <summary>
		/// Also used as the Owner of commands from the command provider and as the module name of
		/// ShowInstructionAppCommand.
		/// </summary>
		public const string MODULENAME = "DataStructControlsModule";
		public override IModuleInfo ModuleInfo => _moduleInfo;

		public DataStructControlsModule(ISecurityService securityService, ISqlAdapter sqlAdapter, IDataStructService dataStructService) : base(securityService)
		{
			_sqlAdapter = sqlAdapter;
			_dataStructService = dataStructService;
		}

		public override void Initialize()
		{
			// Runs before base.Initialize(), so the security objects are in place before the base
			// module's own setup.
			UserProfile.AddOrUpdateSecurityObjects(_sqlAdapter, _dataStructService);
			base.Initialize();
		}
	}
}
