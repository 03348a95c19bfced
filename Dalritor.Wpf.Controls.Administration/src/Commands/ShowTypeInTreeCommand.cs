/*
 * Secured command that shows an entity type in the model structure tree by passing the type to the
 * registered model structure app command and running that command.
 */
using System.Linq;
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.Extensions;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.AppCommands;

namespace Dalritor.Wpf.Controls.Commands
{
	[SecurityCommand("show_type_in_tree", null, DescriptionResourceName = "ShowTypeInTreeCommand_Caption")]
	internal class ShowTypeInTreeCommand : SecurableGenericCommandWithoutUI<EntityType>
	{
		private readonly IAppCommandService _appCommandService;
		
		public ShowTypeInTreeCommand(ISecurityService securityService, IAppCommandService appCommandService) : base(securityService)
		{
			_appCommandService = appCommandService;
		}

		public override void Execute(EntityType context)
		{
			ShowTypeInTree(context);
		}

		private void ShowTypeInTree(EntityType context)
		{
			// Only the first ModelStructureAppCommand is used; if none is registered, the call
			// does nothing.
			var modelStructureCommand = _appCommandService.GetCommands().OfType<ModelStructureAppCommand>().FirstOrDefault();
			if (modelStructureCommand == null) return;

			// SearchedType is set before Execute so that the run works with the passed type.
			modelStructureCommand.SearchedType = context;
			modelStructureCommand.Execute();
		}
	}
}
