/*
 * Internal interface, having no access modifier, that exposes the UIElement meant to receive focus
 * first.
 */
using System.Windows;

namespace Dalritor.Wpf.Controls.Core
{
	interface IFocusableControl
    {
		UIElement GetFirstFocusedElement { get; }
	}
}
