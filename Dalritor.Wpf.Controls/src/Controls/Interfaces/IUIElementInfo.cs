/*
 * Describes a Windows Forms element's title, description, icon, hotkeys and size, with InfoChanged
 * passing an IUIElementInfo.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dalritor.Wpf.Controls.Controls.Interfaces
{
	public interface IUIElementInfo
	{
		string Title { get; set; }
		string Description { get; set; }
		Image Icon { get; set; }
		Keys Hotkeys { get; set; }
		Size Size { get; set; }
		event Action<IUIElementInfo> InfoChanged;
	}
}
