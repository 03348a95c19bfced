/*
 * Serializable string form of a show-in-tab request: types, settings and the container are
 * referenced by name or UID, and the image is kept as text.
 */
using System;

namespace Dalritor.Wpf.Controls.RecentActions
{
	[Serializable]
	public class ShowEntitiesInTabRecentActionInfo
	{
		public string EntityTypeName { get; set; }

		public string ListViewFormSettingsName { get; set; }

		public string Filter { get; set; }

		public string Title { get; set; }

		public string ImageBase64 { get; set; }

		public string[] PossibleChildTypesNames { get; set; }

		public string ContainerTypeName { get; set; }

		public string ContainerUid { get; set; }
	}
}
