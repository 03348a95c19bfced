/*
 * Declares list-opening and bulk edit or view operations for entities. A list opens either from a
 * ViewEntityListContext or from a repository with ListViewSettings, a title and an icon. Each list
 * is tied to an IRefreshableControl parent, while the edit and view calls return a bool.
 */
using System.Collections.Generic;
using System.Windows.Media;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Commands;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;

namespace Dalritor.Wpf.Controls.DataStruct.Commands
{
	public interface IEntitiesCommandFactory
	{
		void NewViewEntityList(ViewEntityListContext listContext, IRefreshableControl parentControl);
		/// <summary>
		/// logRecentAction defaults to true, and additionalCommands, a string-keyed map of
		/// RelayCommands, defaults to null.
		/// </summary>
		void NewViewEntityCollection(IEntitiesRepository<IEntity> entitiesRepository, ListViewSettings listViewSettings, string title, ImageSource icon, IRefreshableControl parentControl,
			bool logRecentAction = true, Dictionary<string, RelayCommand> additionalCommands = null);
		bool EditEntities(IEnumerable<IEntity> entities);
		bool ViewEntities(IEnumerable<IEntity> entities);
	}
}
