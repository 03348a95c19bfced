/*
 * Maps unique identifiers to entities through weak references, so cached entities can still be
 * garbage-collected. Add, GetOrCreate, GetEntity, Clear and Cull all work under one lock.
 * GetOrCreate returns the live entity for an identifier, or stores whatever the creator builds
 * when the entry is missing or its entity has been collected. Dead entries are purged later:
 * RemoveUnusedFromCache drops an EntityCacheCleaner and forces a collection, and the cleaner's
 * finalizer calls Cull, which rebuilds the dictionary from the surviving entities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct.Cache
{
    public sealed class EntityCache : IEntityCache, IDisposable
    {
        private readonly object _lock = new object();

        /// <summary>
        /// Not readonly because Cull replaces it with a rebuilt dictionary.
        /// </summary>
        private Dictionary<IUniqueIdentifier, WeakReference> _entitiesCache = new Dictionary<IUniqueIdentifier, WeakReference>();

        public void Clear()
        {
            lock (_lock)
            {
                _entitiesCache.Clear();
            }
        }

        public void Add(IEntity entity)
        {
            entity.AssertNotNull(nameof(entity));

            lock (_lock)
            {
                // A dead entry under the same identifier is replaced; a live one makes
                // Dictionary.Add throw.
                var key = entity.GetUIDOrPredefinedUID();
                WeakReference existingRef;
                if (_entitiesCache.TryGetValue(key, out existingRef) && !existingRef.IsAlive)
                {
                    _entitiesCache[key] = new WeakReference(entity);
                }
                else
                {
                    _entitiesCache.Add(key, new WeakReference(entity));
                }
            }
        }

        public IEntity GetOrCreate(IUniqueIdentifier uid, Func<IEntity> creator)
        {
            lock (_lock)
            {
                // Without an identifier, the new entity is keyed by the predefined UID it gets or
                // generates, and Dictionary.Add throws if that key is already present.
                if (uid == null)
                {
                    // The creator runs while the lock is held, so every other cache call waits for
                    // it to finish.
                    var resultEntityExpando = creator();
                    _entitiesCache.Add(resultEntityExpando.GetOrGeneratePredefinedUID(), new WeakReference(resultEntityExpando));
                    return resultEntityExpando;
                }

                WeakReference expandoRef;
                if (_entitiesCache.TryGetValue(uid, out expandoRef))
                {
                    if (expandoRef.IsAlive)
                    {
                        return expandoRef.Target as IEntity;
                    }
                    // The entity under this identifier has been collected, so a new one is built
                    // and stored in the same slot.
                    var resultEntityExpando = creator();
                    _entitiesCache[uid]= new WeakReference(resultEntityExpando);
                    return resultEntityExpando;
                }
                else
                {
                    var resultEntityExpando = creator();
                    _entitiesCache.Add(uid, new WeakReference(resultEntityExpando));
                    return resultEntityExpando;
                }
            }
        }

        public IEntity GetEntity(IUniqueIdentifier uid)
        {
            lock (_lock)
            {
                WeakReference expandoRef;
                // Missing identifiers and collected entities both yield null.
                if (_entitiesCache.TryGetValue(uid, out expandoRef) && expandoRef.IsAlive)
                {
                    return expandoRef.Target as IEntity;
                }
                return null;
            }
        }

        public void RemoveUnusedFromCache()
        {
            // No reference to the cleaner is kept, so it becomes garbage at once. GC.Collect does
            // not wait for finalizers, so Cull may run on the finalizer thread after this method
            // returns.
            new EntityCacheCleaner(this);

            // force full garbage-collection
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
        }

        internal void Cull()
        {
            lock (_lock)
            {
                // Entries whose target has already been collected are dropped. Each survivor keeps
                // its WeakReference but is re-keyed by the entity's current UID.
                var oldValues = _entitiesCache.Values.Select(rec => new { Ref = rec, Target = rec.Target as IEntity }).Where(p => p.Target != null).ToList();

                // Each target is held strongly in the list above, so it cannot be collected
                // before its UID is read.
                _entitiesCache = new Dictionary<IUniqueIdentifier, WeakReference>(oldValues.ToDictionary(p => p.Target.GetUIDOrPredefinedUID(), p => p.Ref));
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                _entitiesCache.Clear();
            }
        }

        /// <summary>
		/// Finalizer helper class.
		/// When this class is garbage-collected, it will invoke a cleanup routine on the EntityCache class.
		/// </summary>
        private class EntityCacheCleaner
        {
            private readonly EntityCache _entityCache;

            public EntityCacheCleaner(EntityCache entityCache)
            {
                this._entityCache = entityCache;
            }

            ~EntityCacheCleaner()
            {
                this._entityCache.Cull();
            }
        }
    }
}
