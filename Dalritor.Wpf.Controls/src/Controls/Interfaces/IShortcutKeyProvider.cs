/*
 * Exposes a Windows Forms KeyEventHandler event for shortcut key presses.
 */
using System.Windows.Forms;

namespace Dalritor.Wpf.Controls.Controls.Interfaces
{
	public interface IShortcutKeyProvider
    {
		event KeyEventHandler ShortcutKeyDown;
	}
}
