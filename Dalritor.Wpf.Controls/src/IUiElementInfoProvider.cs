/*
 * Supplies a title and an icon, raising UiPropertyChanged with a string argument.
 */
using System;
using System.Windows.Media;

namespace Dalritor.Wpf.Controls
{
	public interface IUiElementInfoProvider
	{
		string Title { get; }
		ImageSource Icon { get; }
		event Action<string> UiPropertyChanged;
	}
}
