/*
 * Makes an entity-context command use the command that the active control's view model offers
 * under the same Name, in place of the command given at construction. It hears about
 * active-control changes through a weak event manager, so the UI service keeps no strong reference
 * to it. Each change looks the command up again and raises CommandChanged.
 */
using System;
using System.Windows;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.EditorForm;

namespace Dalritor.Wpf.Controls.AppCommands
{
		public class ControlAndEntityContextAppCommand : EntityContextAppCommand, IWeakEventListener
		{
				private readonly IUIApplicationService _uiApplicationService;
				private RelayCommand _subscribedCommand;

				public ControlAndEntityContextAppCommand(string owner, CommandDescription commandDescription, ICurrentDataService currentDataService, IUIApplicationService uiApplicationService, RelayCommand command)
						: base(owner, commandDescription, currentDataService, command)
				{
						_uiApplicationService = uiApplicationService;
						DalritorActiveControlChangedEventManager.AddListener(uiApplicationService, this);
				}

				private void UiApplicationService_ActiveControlChanges()
				{
						var viewModel = ((FrameworkElement)_uiApplicationService.GetCurrentActiveControl())?.DataContext as ICommandsControlViewModel;
						RelayCommand relayCommand = null;
						viewModel?.GetAllCommands().TryGetValue(Name, out relayCommand);
						_subscribedCommand = relayCommand;
						OnCommandChanged();
				}

				/// <summary>
				/// Falls back to the base command when the active control has no command view model
				/// or no command with this Name.
				/// </summary>
				public override RelayCommand Command => _subscribedCommand ?? base.Command;

				public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
				{
						if (managerType == typeof(DalritorActiveControlChangedEventManager))
						{
								UiApplicationService_ActiveControlChanges();
								return true;
						}
						return false;
				}
		}
}
