/*
 * Returns the current CurrentDataObject and raises a parameterless event when it changes.
 */
using System;

namespace Dalritor.Wpf.Controls.DataStruct.Interfaces
{
	public interface ICurrentDataProvider
	{
		CurrentDataObject GetCurrentDataObject();
		event Action CurrentDataChanged;
	}
}
