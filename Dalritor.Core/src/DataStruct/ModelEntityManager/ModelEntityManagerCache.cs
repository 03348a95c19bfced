/*
 * Caches entity lists per EntityManagerCacheContext and holds each list only through a weak
 * reference, so the garbage collector can still reclaim it. ObjectCache keeps at most 100 contexts
 * and evicts the oldest insertion first. Each public method takes one lock. Type-based methods
 * match any context whose type is in an inheritance relation with the given type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.DataStruct.ModelEntityManager
{
	internal class WeakEntityCollection
	{
		private readonly WeakReference _ref;

		internal WeakEntityCollection(IList<IEntity> collection)
		{
			this._ref = new WeakReference(collection);
		}

		internal bool IsAlive => this._ref.IsAlive;

		internal IList<IEntity> Collection => (IList<IEntity>) this._ref.Target;
	}

	internal sealed class ModelEntityManagerCache
	{
		private const int CACHE_SIZE = 100;
		private readonly ObjectCache<EntityManagerCacheContext, WeakEntityCollection> _cache = new ObjectCache<EntityManagerCacheContext, WeakEntityCollection>(CACHE_SIZE);
		private readonly object _sync = new object();

		public IList<IEntity> Get(EntityManagerCacheContext context)
		{
			lock (this._sync)
			{
				WeakEntityCollection weakEntityCollection = this._cache.Get(context);
				if (weakEntityCollection == null)
					return null;
				// Target becomes null once the list has been collected. Removing the dead entry
				// lets a later Add for this context succeed.
				IList<IEntity> collection = weakEntityCollection.Collection;
				if (collection == null)
				{
					this._cache.Remove(context);
					return null;
				}
				// Returns a copy, so callers cannot change the cached list.
				return collection.ToList<IEntity>();
			}
		}

		public void Add(EntityManagerCacheContext context, IList<IEntity> entities)
		{
			lock (this._sync)
				this._cache.Add(context, new WeakEntityCollection(entities));
		}

		public void ClearCacheOfType(EntityType entityType)
		{
			lock (this._sync)
			{
				// The matching keys are copied first because Keys wraps the live key list, and
				// removing entries while enumerating that list would throw.
				foreach (EntityManagerCacheContext context in this._cache.Keys.Where<EntityManagerCacheContext>(context => EntityTypeExtension.TypesAreInInheritance(context.EntityType, entityType)).ToArray<EntityManagerCacheContext>().ToArray<EntityManagerCacheContext>())
					this._cache.Remove(context);
			}
		}

		public bool ContainsEntitiesOfType(EntityType entityType)
		{
			lock (this._sync)
				return this._cache.Keys.Any<EntityManagerCacheContext>(context => EntityTypeExtension.TypesAreInInheritance(context.EntityType, entityType));
		}

		public void Clear()
		{
			lock (this._sync)
				this._cache.Clear();
		}
	}
}
