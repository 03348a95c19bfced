/*
 * Holds the live values for showing entities in a tab: entity type, list view settings, filter,
 * title, icon, possible child types and a container entity.
 */
using System.Collections.Generic;
using System.Windows.Media;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ListViews;

namespace Dalritor.Wpf.Controls.RecentActions
{
	public class ShowEntitiesInTabRecentActionArgs
	{
		public EntityType EntityType { get; set; }

		public ListViewSettings ListViewSettings { get; set; }

		public Expression Filter { get; set; }

		public string Title { get; set; }

		public ImageSource Icon { get; set; }

		public IEnumerable<EntityType> PossibleChildTypes { get; set; }

		public IEntity Container { get; set; }
	}
}
