/*
 * Puts a per-instance request cache in front of the base entity manager's list queries.
 * GetEntities stores full, unlimited result lists keyed by entity type, filter and a hash of the
 * possible child types. GetEntitiesCount answers from a stored list when one exists. Deleting
 * entities, queuing an entity for saving, Refresh and any assignment to RequestCacheEnabled drop
 * cached lists, either for one type or all at once, so later reads go to the base manager again.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Configuration;
using Dalritor.Core.DataStruct.Cache;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Logging;
using Dalritor.Core.Security;

namespace Dalritor.Core.DataStruct.ModelEntityManager
{
	public abstract class CachableModelEntityManager : ModelEntityManager
	{
		/// <summary>
		/// Backing field for RequestCacheEnabled; the constructor sets it to true.
		/// </summary>
		private bool _requestCacheEnabled;

		/// <summary>
		/// Cached entity lists for this manager instance, cleared on every assignment to
		/// RequestCacheEnabled and on Refresh, and per entity type before deletes and saves.
		/// </summary>
		private readonly ModelEntityManagerCache _requestCache = new ModelEntityManagerCache();

		protected CachableModelEntityManager(
			IEntityCache entityCache,
			ISecurityService securityService,
			IModelEntityFactory modelEntityFactory,
			ISqlAdapter sqlAdapter,
			IQueryBuilder queryBuilder,
			IDataStructService dataStructService,
			IFileTable fileTable,
			IEntityIconTable entityIconTable,
			IModelLogService modelLogService,
			ITypedLogger<ModelEntityManager> logger,
			IGlobalSettings globalSettings) :
				base(entityCache, securityService, modelEntityFactory, sqlAdapter, queryBuilder, dataStructService, fileTable, entityIconTable, modelLogService, logger, globalSettings)
		{
			RequestCacheEnabled = true;
		}

		/// <summary>
		/// Assigning either value clears the cache, so switching caching off and on again does not
		/// serve lists loaded before the switch.
		/// </summary>
		public bool RequestCacheEnabled
		{
			get { return _requestCacheEnabled; }
			set
			{
				_requestCacheEnabled = value;
				_requestCache.Clear();
			}
		}

		private bool ShouldUseRequestCaching
		{
			get { return RequestCacheEnabled; }
		}

		public override IList<IEntity> GetEntities(EntityType entityType, Expression filter = null, IEnumerable<EntityType> possibleChildTypes = null, int maxRecord = -1, bool refreshFromDb = false, bool loadReferencePropertyDisplayNames = false)
		{
			Common.AssertHelper.AssertNotNull(entityType, "entityType");
			// A null filter becomes Expression.Empty, so unfiltered calls share one cache key.
			filter = filter ?? Expression.Empty;

			IList<IEntity> result;

			// maxRecord, refreshFromDb and loadReferencePropertyDisplayNames are not part of the
			// key; limited or refreshing requests bypass the cache, otherwise a cached list is returned.
			var cacheContext = new EntityManagerCacheContext(entityType, filter,
				possibleChildTypes != null ? possibleChildTypes.GetHashCode() : 0);

			// Example: maxRecord 50 or refreshFromDb true skips both the lookup and the store, so
			// a truncated or forced reload does not replace the full cached list.
			bool useCaching = ShouldUseRequestCaching && maxRecord < 0 && !refreshFromDb;
			if (useCaching)
			{
				result = _requestCache.Get(cacheContext);
				if (result != null)
					return result;
			}

			result = base.GetEntities(entityType, filter, possibleChildTypes, maxRecord, refreshFromDb, loadReferencePropertyDisplayNames);

			if (useCaching)
			{
				if (_requestCache.Get(cacheContext) == null)//при загрузке может пройти запись в _requestsCache. поэтому только если его нет - пишем наши загруженные данные
				{
					// A null result from the base manager is not cached, so the next call queries
					// again; ToList stores a separate list from the one returned to this caller.
					if (result != null)
						_requestCache.Add(cacheContext, result.ToList());
				}
			}

			return result;
		}

		public override int GetEntitiesCount(EntityType entityType, Expression filter = null, IEnumerable<EntityType> possibleChildTypes = null)
		{
			// A null type yields 0 instead of failing the null assertion that GetEntities makes.
			if (entityType == null)
				return 0;

			filter = filter ?? Expression.Empty;

			if (ShouldUseRequestCaching)
			{
				var cacheContext = new EntityManagerCacheContext(entityType, filter,
					EntityTypeHelper.GetHashCode(possibleChildTypes));
				// Only a list already cached by GetEntities gives the count; without one the base
				// manager counts.
				var entities = _requestCache.Get(cacheContext);
				if (entities != null)
				{
					_requestCache.Add(cacheContext, entities.ToList());
					return entities.Count();
				}
			}
			return base.GetEntitiesCount(entityType, filter, possibleChildTypes);
		}

		public override void Refresh()
		{
			// The cache is emptied before the base refresh runs, so no list loaded before the
			// refresh is served afterwards.
			_requestCache.Clear();
			base.Refresh();
		}

		protected override void OnBeforeDeleteEntitiesCore(IEnumerable<IEntity> entities)
		{
			// Each distinct entity type among the given entities has its cached lists dropped
			// once, however many entities share it.
			foreach (EntityType entityType in entities.Select(entity => entity.EntityType).Distinct())
				_requestCache.ClearCacheOfType(entityType);
		}

		protected override void OnBeforeEnqueueEntityForSaving(IEntity entity)
		{
			// Any entity queued for saving invalidates the cached lists of its type, so the next
			// GetEntities call for that type reloads.
			_requestCache.ClearCacheOfType(entity.EntityType);
		}
	}
}
