/*
 * Flags enum of places where a ribbon command can appear.
 */
using System;

namespace Dalritor.Wpf.Controls.AppCommands
{
	[Flags]
	public enum RibbonPlace
	{
		/// <summary>
		/// Each value is its own bit (1, 2, 4, 8), so Page | Menu is 5 and any mix can be tested
		/// with HasFlag.
		/// </summary>
		Page = 0b001,
		Toolbar = 0b010,
		Menu = 0b100,
		Header = 0b1000
	}
}
