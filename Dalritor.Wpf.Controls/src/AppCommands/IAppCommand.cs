/*
 * Describes a command shown in the application's bars and menus: captions and tooltips, icons,
 * place and bar item type, shortcut, enabled state, a RelayCommand, an owner name and optional
 * sub-commands.
 */
using System;
using System.Windows.Media;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.AppCommands
{
	public interface IAppCommand
	{
		string Name { get; }
		string Caption { get; }
		string TooltipHeader { get; }
		string TooltipDescription { get; }
		string TooltipImage { get; }
		string TooltipInfo { get; }
		AppCommandPlace Place { get; }
		ToolBarItemType BarType { get; }
		ImageSource Icon { get; }
		ImageSource LargeIcon { get; }
		string Shortcut { get; }
		/// <summary>
		/// UseLargeIcon and ShowText are nullable and settable, unlike the other display members,
		/// so they also have an unset state.
		/// </summary>
		bool? UseLargeIcon { get; set; }
		bool? ShowText { get; set; }
		bool IsEnabled { get; }
		void Execute();
		bool ExecuteOnStartup { get; }
		string Owner { get; }
		IAppCommand[] SubCommands { get; }
		/// <summary>
		/// EnabledChanged passes a bool, while CommandChanged passes no argument.
		/// </summary>
		event Action<bool> EnabledChanged;
		RelayCommand Command { get; }
		event Action CommandChanged;
		bool IsContextableCommand { get; }
	}
}
