/*
 * Serializable record of a search: entity type and child type names, list view settings name,
 * filter text, result limit and contains text.
 */
using System;

namespace Dalritor.Wpf.Controls.RecentActions
{
	[Serializable]
	public class SearchEntityRecentActionInfo
	{
		public string EntityTypeName { get; set; }

		public string[] ChildTypesNames { get; set; }

		public string ListViewFormSettingsName { get; set; }

		public string Filter { get; set; }

        public int? MaxCount { get; set; }

		public string ContainsFilter { get; set; }
	}
}
