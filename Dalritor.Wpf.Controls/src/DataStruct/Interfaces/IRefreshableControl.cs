/*
 * Contract for a control that refreshes itself, optionally its parent, and optionally from the
 * database as chosen by RefreshFormDb. It also lists the entities that a refresh covers.
 */
using System.Collections.Generic;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.DataStruct.Interfaces
{
	public interface IRefreshableControl
	{
		void Refresh(bool refreshParent = true, RefreshFormDb refreshFromDb = RefreshFormDb.No);
		IEnumerable<IEntity> GetRefreshableEntities();
		RelayCommand RefreshCommand { get; }

		/// <summary>
		/// Returns a delegate with the same two parameters as Refresh.
		/// </summary>
		System.Action<bool, RefreshFormDb> GetRefreshAction();
	}
}
