namespace Dalritor.Wpf.Controls.AppCommands
{
	/// <summary>
	/// Kinds of ribbon button stored as the ButtonType of a command description. A stored 1 is
	/// shown as a plain button (AppCommandBase maps it to ToolBarItemType.Button) with a small
	/// icon and its caption.
	/// </summary>
	public enum CommandButtonType : short
	{
		SmallWithText = 1
	}
}
