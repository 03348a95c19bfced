/*
 * Pushes CurrentDataObject values to IObservable subscribers and allows reading or clearing the
 * current one.
 */
using System;

namespace Dalritor.Wpf.Controls.DataStruct.Interfaces
{
	public interface ICurrentDataService : IObservable<CurrentDataObject>
	{
		CurrentDataObject GetCurrentData();
		void ClearCurrentData();
	}
}
