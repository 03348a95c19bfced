/*
 * Keeps named custom list views and answers which of them apply to a given entity type.
 */
using System.Collections.Generic;

namespace Dalritor.Core.DataStruct.Viewers
{
	public class CustomListViewsProvider : ICustomListViewsProvider
	{
		private readonly Dictionary<string, ICustomListViewInfo> _entityViews = new Dictionary<string, ICustomListViewInfo>();
		
		public List<ICustomListViewInfo> GetCustomListViewForType(EntityType type)
		{
			var customViewInfos = new List<ICustomListViewInfo>();
			// Returns a new list on each call, empty when no registered view accepts the type.
			foreach (var info in _entityViews)
			{
				if (info.Value.CanApplyToEntityType(type))
				{
					customViewInfos.Add(info.Value);
				}
			}
			return customViewInfos;
		}

		public ICustomListViewInfo GetCustomListViewEntityTypes(string name)
		{
			_entityViews.TryGetValue(name, out var info);
			return info;
		}

		public void RegisterCustomListView(ICustomListViewInfo viewInfo)
		{
			// The first view registered under a name wins; later ones with that name are ignored
			// without error.
			if (!_entityViews.ContainsKey(viewInfo.Name))
			{
				_entityViews.Add(viewInfo.Name, viewInfo);
			}
		}
	}
}
