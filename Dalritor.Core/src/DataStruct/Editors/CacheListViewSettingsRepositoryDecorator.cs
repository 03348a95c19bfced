/*
 * Caching decorator around another list-view settings repository. GetLastVersions loads once and
 * returns the same dictionary to every caller. Add and DeleteLastVersion forward the write and
 * then clear the cache, so the next read reloads. GetNew and GetCopy pass straight through without
 * touching the cache.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.DataStruct.EF;

namespace Dalritor.Core.DataStruct.Editors
{
    /// <summary>
    /// Keeps the last versions read from the inner repository until a setting is added or deleted.
    /// </summary>
    public class CacheListViewSettingsRepositoryDecorator : IListViewSettingsRepository
    {
        private readonly IListViewSettingsRepository _repository;
        private readonly object _lock = new object();
        /// <summary>
        /// Null means not loaded; read and written only under _lock.
        /// </summary>
        private IDictionary<int, IEnumerable<ListViewSettingsInfo>> _lastVersions;

        public CacheListViewSettingsRepositoryDecorator(IListViewSettingsRepository repository)
        {
            _repository = repository;
        }

        public void Add(ListViewSettingsInfo form)
        {
            _repository.Add(form);
            // Cleared only after the inner write returns, so a write that throws leaves the cached
            // versions in place.
            Reset();
        }

        public ListViewSettingsInfo GetNew()
        {
            return _repository.GetNew();
        }

        public ListViewSettingsInfo GetCopy(ListViewSettingsInfo originalForm)
        {
            return _repository.GetCopy(originalForm);
        }

        public void DeleteLastVersion(int typeId, string name, string currentUserName, IEnumerable<string> tags, DateTime currentDate)
        {
            _repository.DeleteLastVersion(typeId, name, currentUserName, tags, currentDate);
            Reset();
        }

        public IDictionary<int, IEnumerable<ListViewSettingsInfo>> GetLastVersions()
        {
            lock (_lock)
            {
                // Loading happens inside the lock, so concurrent first readers wait for one load
                // instead of each querying.
                return _lastVersions ?? (_lastVersions = _repository.GetLastVersions());
            }
        }

        private void Reset()
        {
            lock (_lock)
            {
                _lastVersions = null;
            }
        }
    }
}
