/*
 * Keeps recent-action records in memory only: SaveItems replaces the whole list, and LoadItems
 * returns that same list object, so a later save is visible through it.
 */
using System.Collections.Generic;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.Core.Services.RecentActions
{
    public class RecentActionsDynamicStorage : IStorage<RecentActionInfo>
    {
        private readonly List<RecentActionInfo> _recentActions = new List<RecentActionInfo>();

        public void SaveItems(IEnumerable<RecentActionInfo> items)
        {
            _recentActions.Clear();
            _recentActions.AddRange(items);
        }

        public IEnumerable<RecentActionInfo> LoadItems()
        {
            return _recentActions;
        }
    }
}
