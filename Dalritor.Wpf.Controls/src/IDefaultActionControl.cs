/*
 * Raises a parameterless DefaultActionFired event.
 */
using System;

namespace Dalritor.Wpf.Controls
{
	public interface IDefaultActionControl
    {
		event Action DefaultActionFired;
	}
}
