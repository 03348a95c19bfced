/*
 * Builds an administration command that opens a list view of Instruction entities, enabled only
 * for an authenticated user holding Update rights on the administration security object.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Commands;

namespace Dalritor.Wpf.Controls.DataStruct
{
	/// <summary>
	/// Opens the administration list of Instruction entities.
	/// </summary>
	public class ShowInstructionSettingsAppCommand : AppCommandBase
	{
		public const string CONTROL_NAME = "InstructionSetup";

		public ShowInstructionSettingsAppCommand(ISecurityService securityService, 
			IDataStructService dataStructService, 
			IEntitiesCommandFactory entitiesCommandFactory, 
			IEntityRepositoryFactory entityRepositoryFactory,
			CommandDescription commandDescription) : base(DataStructControlsModule.MODULENAME, commandDescription)
		{
			// The second delegate decides whether the command can run; IsAuthenticated is checked
			// first, so the rights check is skipped whenever it returns false.
			Command = new RelayCommand(() =>
			{
				// The entity type is looked up by name when the command runs, not when it is
				// created.
				EntityType entityType = dataStructService.GetModel().GetEntityType("Instruction");
				var repository = entityRepositoryFactory.GetDbEntitiesRepositoryWithDefaultSettings<IEntity>(entityType, null);
				// The list settings are taken from the repository's own settings provider, so the
				// view uses the layout configured for this repository rather than one built here.
				ListViewSettings listViewSettings = repository.ListViewFormSettingsProvider.ListViewSettings;
				// The opened view is given the command's own Caption and Icon, which come from the
				// base class.
				entitiesCommandFactory.NewViewEntityCollection(repository, listViewSettings, Caption, Icon, null);
			}, () => securityService.IsAuthenticated()
			&&
			securityService.IsSecurityAllowed(SecurityObject.AdministrationSO, SecurityRightTypes.Update, false));
		}
		public override RelayCommand Command { get; }
	}
}
