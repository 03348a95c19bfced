/*
 * Serves as the abstract base for creating, loading, counting, saving and deleting model entities;
 * concrete subclasses do the storage work through the abstract members. Each generic convenience
 * overload first turns the model class T into an EntityType, using GetEntityType<T> against the
 * model the data-struct service returns at that moment. It then calls the matching non-generic
 * abstract overload and casts or filters the result back to T. Each instance also holds the
 * injected file, icon, settings and security services, one EntityManagerContext, and a security
 * context created with rights checking and caching both on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Configuration;
using Dalritor.Core.DataStruct.Activities;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Security;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.Security;
using Dalritor.Core.QueryBuilder.Data;

namespace Dalritor.Core.DataStruct.ModelEntityManager
{
	public abstract class EntityManager : IEntityManager
	{
		#region Fields

		/// <summary>
		/// Asked for the model on every generic call instead of keeping a copy here, so each call
		/// resolves T against whatever model the service hands back at that moment.
		/// </summary>
		private readonly IDataStructService _dataStructService;
		/// <summary>
		/// Built with the default constructor arguments, so entity-rights checking and caching both
		/// start enabled. SecurityContext returns this same instance, so a SetCheckEntityRights
		/// call made by any caller affects every later use of this manager.
		/// </summary>
		private readonly EntityManagerSecurityContext _securityContext = new EntityManagerSecurityContext();

		#endregion

		#region Init

		protected EntityManager(IDataStructService dataStructService, IFileTable fileTable, IEntityIconTable entityIconTable,
			IGlobalSettings globalSettings, ISecurityService securityService)
		{
			FileTable = fileTable;
			EntityIconTable = entityIconTable;
			GlobalSettings = globalSettings;
			SecurityService = securityService;
			_dataStructService = dataStructService;
			// Context has a private setter and this class assigns it only here, so it stays the
			// same object for the manager's lifetime.
			Context = new EntityManagerContext();
		}

		public IFileTable FileTable { get; }

		/// <summary>
		/// Unlike the other injected services this one has a public setter, so it can be replaced
		/// after construction.
		/// </summary>
		public IEntityIconTable EntityIconTable { get; set; }

		public IGlobalSettings GlobalSettings { get; }

		public ISecurityService SecurityService { get; }

		#endregion

		public abstract bool IsInSaving { get; set; }

		public abstract Dictionary<IEntity, EntityManagerActivityType> GetSaveMap();

		/// <summary>
		/// Resolves T through BaseDalritorModelEntity.GetEntityType. A null lookup becomes an
		/// ArgumentException that names T, so no generic overload ever passes a null EntityType
		/// down to an abstract member.
		/// </summary>
		public static EntityType GetEntityType<T>(IModel model) where T : BaseDalritorModelEntity
		{
			EntityType entityType = BaseDalritorModelEntity.GetEntityType(typeof(T), model);
			if (entityType != null)
				return entityType;
			throw new ArgumentException(
				"Не удалось получить EntytyType для типа, заданного параметром Т (" + typeof(T) + ")");
		}

		public abstract IEntity CreateEntity(EntityType entityType, Action<IEntity> valuesInitializer = null);

		/// <summary>
		/// The cast to IArrayType&lt;T&gt; throws InvalidCastException unless the subclass returns
		/// an object that also implements IArrayType&lt;T&gt; for this T.
		/// </summary>
		public IArrayType<T> CreateArray<T>(IEntity owner, IRuntimePropertyInfo ownerProperty)
			where T : BaseDalritorModelEntity
		{
			EntityType entityType = GetEntityType<T>(_dataStructService.GetModel());
			return (IArrayType<T>) CreateArray(entityType, owner, ownerProperty);
		}

		public T CreateEntity<T>(Action<T> valuesInitializer = null) where T : BaseDalritorModelEntity
		{
			EntityType entityType = GetEntityType<T>(_dataStructService.GetModel());
			// A typed initializer is wrapped so that each created IEntity is cast to T before the
			// call. A null initializer stays null instead of being wrapped, so the subclass
			// receives no initializer at all.
			return (T) CreateEntity(entityType, valuesInitializer == null ? null : new Action<IEntity>(e => valuesInitializer((T) e)));
		}

		public abstract IArrayType<IEntity> CreateArray(EntityType entityType, IEntity owner, IRuntimePropertyInfo ownerProperty);

		/// <summary>
		/// The default for loadReferencePropertyDisplayNames is true here but false on the
		/// non-generic overload. OfType&lt;T&gt; silently drops nulls and entities of other
		/// classes, so the returned list can be shorter than what the subclass returned.
		/// </summary>
		public IList<T> GetEntities<T>(Expression filter = null, IEnumerable<EntityType> possibleChildTypes = null, int maxRecord = -1, bool refreshFromDb = false, bool loadReferencePropertyDisplayNames = true) where T : BaseDalritorModelEntity
		{
			// ReSharper disable once InvokeAsExtensionMethod
			return System.Linq.Enumerable.ToList(System.Linq.Enumerable.OfType<T>(GetEntities(GetEntityType<T>(_dataStructService.GetModel()), filter, possibleChildTypes, maxRecord, refreshFromDb, loadReferencePropertyDisplayNames)));
		}

		public abstract IList<IEntity> GetEntities(EntityType entityType, Expression filter = null, IEnumerable<EntityType> possibleChildTypes = null, int maxRecord = -1, bool refreshFromDb = false, bool loadReferencePropertyDisplayNames = false);

		/// <summary>
		/// Casts the typed options to the non-generic RetrieveOptions and then keeps only items of
		/// type T, just as the filter-based overload does.
		/// </summary>
		public IList<T> GetEntities<T>(RetrieveOptions<T> options) where T : BaseDalritorModelEntity
		{
			// ReSharper disable once InvokeAsExtensionMethod
			return System.Linq.Enumerable.ToList(System.Linq.Enumerable.OfType<T>(GetEntities((RetrieveOptions)options)));
		}

		public abstract IList<IEntity> GetEntities(RetrieveOptions options);

		/// <summary>
		/// Unlike GetEntities&lt;T&gt;, this returns the untyped EntitiesResult from the subclass
		/// unchanged, with no filtering by T.
		/// </summary>
		public EntitiesResult GetEntitiesEx<T>(RetrieveOptions<T> options) where T : BaseDalritorModelEntity
		{
			return GetEntitiesEx((RetrieveOptions)options);
		}

		public abstract EntitiesResult GetEntitiesEx(RetrieveOptions options);

		public abstract IEnumerable<IEntity> GetEntities(EntityType entityType, IEntity parent, IRuntimePropertyInfo property, Expression filter = null, IEnumerable<EntityType> possibleChildTypes = null, bool refreshFromDb = false);

		public abstract List<BaseRetrieveOptions> FillEntitiesDataSet(DataSet dataSet, RetrieveOptions options);

		public abstract string GetEntitiesDataTableSelectQuery(RetrieveOptions options);

		public int GetEntitiesCount<T>(Expression filter = null, IEnumerable<EntityType> possibleChildTypes = null) where T : BaseDalritorModelEntity
		{
			EntityType entityType = GetEntityType<T>(_dataStructService.GetModel());
			return GetEntitiesCount(entityType, filter, possibleChildTypes);
		}

		public abstract int GetEntitiesCount(EntityType entityType, Expression filter = null, IEnumerable<EntityType> possibleChildTypes = null);

		public abstract int GetEntitiesCount(RetrieveOptions retrieveOptions);

		public abstract DataTable GetDataGroupedByAllSelectedColumns(RetrieveOptions options);

		public EntityManagerContext Context { get; private set; }

		public abstract void Refresh();

		public abstract System.DateTime GetServerDateTime();

		public T GetEntity<T>(IUniqueIdentifier id, bool loadAllProperties = true, bool refreshFromDb = false, List<string> propertiesToLoad = null) where T : BaseDalritorModelEntity
		{
			EntityType entityType = GetEntityType<T>(_dataStructService.GetModel());

			// A returned entity of another class makes this cast throw InvalidCastException; a
			// null result stays null because T is a reference type.
			return (T)GetEntity(id, entityType, loadAllProperties, refreshFromDb, propertiesToLoad);
		}

		public abstract IEntity GetEntity(IUniqueIdentifier id, EntityType entityType = null, bool loadAllProperties = true,
			bool refreshFromDb = false, List<string> propertiesToLoad = null, EntityType commonType = null, bool runAsAdministrator = false, bool loadLargeObjectProperties = false);

		public abstract IEntity GetArrayEmbeddedEntity(IUniqueIdentifier id, EntityType entityType);

		public abstract IEntity TryGetEntityFromCache(IUniqueIdentifier id);

		public abstract int GetNextNumber(string entityTypeName, IEntity parentEntity);

		public abstract int GetCurrentNumber(string entityTypeName, IEntity parentEntity);

		public abstract void SetCurrentNumber(string entityTypeName, IEntity parentEntity, int number);

		public abstract IUniqueIdentifier SaveEntity(IEntity entity, bool refreshAfterSave = false);

		public abstract IEnumerable<IUniqueIdentifier> SaveEntities(IEnumerable<IEntity> entities, bool enableUserCancelation = true,
			bool refreshAfterSave = false, IEnumerable<IEntity> refreshSaveCalculatedPropertiesEntities = null);

		public abstract bool DeleteEntity(IEntity entity, IEnumerable<IEntity> refreshSaveCalculatedPropertiesEntities = null, bool runBeforeDelete = true);

		public abstract bool DeleteEntities(IEnumerable<IEntity> entities, IEnumerable<IEntity> refreshSaveCalculatedPropertiesEntities = null, bool runBeforeDelete = true);

		public abstract void DeleteEntities(EntityType entityType);

		public void DeleteEntities<T>() where T : BaseDalritorModelEntity
		{
			EntityType entityType = GetEntityType<T>(_dataStructService.GetModel());
			// Resolves T and hands the type-wide delete to the abstract overload.
			DeleteEntities(entityType);
		}

		public abstract void RefreshEntity(IEntity entity);

		public abstract void LoadEntity(IEntity entity, Expression filter);

		public abstract void StartUpdateProcess();

		public abstract void CommitUpdateProcess();

		public abstract void RollbackUpdateProcess();

		public abstract IEnumerable<HistoryEntity> GetChangeHistory(EntityType entityType, IUniqueIdentifier id);

		public IEnumerable<HistoryEntity> GetChangeHistory<T>(IUniqueIdentifier id) where T : BaseDalritorModelEntity
		{
			EntityType entityType = GetEntityType<T>(_dataStructService.GetModel());
			return GetChangeHistory(entityType, id);
		}

		public abstract ISqlAdapter Adapter { get; }

		public abstract DateTime? GetDBSyncTime();

		public abstract DateTime? GetDbSyncTimeForNode(int nodeCode);

		public abstract IEntityAsyncCollection<EntityResult> GetAsyncEntitiesCollection(RetrieveOptions options);

		public abstract Dictionary<string, object> CalculateExpressions(Dictionary<string, Expression> expressions);

		/// <summary>
		/// Returns the single instance created in the field initializer, so changes made through it
		/// persist on this manager.
		/// </summary>
		public EntityManagerSecurityContext SecurityContext => _securityContext;
	}
}
