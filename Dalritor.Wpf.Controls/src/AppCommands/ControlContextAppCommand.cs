/*
 * Binds an application command to whatever command the active control's view model exposes under
 * this command's Name, and looks it up again each time the active control changes. forTopControl
 * makes it read the main active control instead of the current one. It listens through a weak
 * event manager, and each change raises CommandChanged so consumers rebind.
 */
using System;
using System.Windows;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.EditorForm;

namespace Dalritor.Wpf.Controls.AppCommands
{
		public class ControlContextAppCommand : AppCommandBase, IWeakEventListener
		{
				private readonly IUIApplicationService _uiApplicationService;
				private readonly bool _forTopControl;
				private RelayCommand _subscribedCommand;

				public ControlContextAppCommand(string owner, CommandDescription commandDescription, IUIApplicationService uiApplicationService, bool forTopControl = false)
						: base(owner, commandDescription)
				{
						_uiApplicationService = uiApplicationService;
						_forTopControl = forTopControl;
						DalritorActiveControlChangedEventManager.AddListener(uiApplicationService, this);
				}

				private void UiApplicationService_ActiveControlChanges()
				{
						var viewModel = _forTopControl ? ((FrameworkElement)_uiApplicationService.GetMainActiveControl())?.DataContext as ICommandsControlViewModel
								: ((FrameworkElement)_uiApplicationService.GetCurrentActiveControl())?.DataContext as ICommandsControlViewModel;
						RelayCommand relayCommand = null;
						viewModel?.GetAllCommands().TryGetValue(Name, out relayCommand);
						_subscribedCommand = relayCommand;
						OnCommandChanged();
				}

				/// <summary>
				/// Null until a change event finds a matching command. There is no fallback, so
				/// while nothing is bound IsEnabled returns false and Execute does nothing.
				/// </summary>
				public override RelayCommand Command => _subscribedCommand;

        public override bool IsEnabled => Command != null && Command.CanExecute(null);

        public override bool IsContextableCommand => true;

				/// <summary>
				/// Returns false for events from any other manager, which marks them as not
				/// handled.
				/// </summary>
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
