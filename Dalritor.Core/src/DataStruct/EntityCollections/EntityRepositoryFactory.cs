/*
 * Builds entity repositories in two kinds. A ListEntitiesRepository works on an in-memory list
 * with an IExpressionEvaluator for filtering. A DbEntitiesRepository is handed the IEntityManager.
 * The injected services are only passed through. For list view settings, callers either supply
 * their own or get the entity type's defaults from IListViewSettingsService. For IArrayType
 * sources, the filter, child types and item type come from the array's owner property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.EntityCollections
{
    public class EntityRepositoryFactory : IEntityRepositoryFactory
    {
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly IEntityManager _entityManager;
        private readonly IListViewSettingsService _listViewSettingsService;
        private readonly IExpressionParsing _expressionParsing;

        public EntityRepositoryFactory(IExpressionEvaluator expressionEvaluator,
                                       IEntityManager entityManager,
                                       IListViewSettingsService listViewSettingsService,
                                       IExpressionParsing expressionParsing)
        {
            _expressionEvaluator = expressionEvaluator;
            _entityManager = entityManager;
            _listViewSettingsService = listViewSettingsService;
            _expressionParsing = expressionParsing;
        }

        /// <summary>
        /// Uses the entity type's default list view settings; this call passes false as the third
        /// argument where the database variant passes true.
        /// </summary>
        public ListEntitiesRepository<T> GetListEntitiesRepositoryWithDefaultSettings<T>(IEnumerable<T> entities,
                                                                                         EntityType entityType,
                                                                                         ListEntitiesRepositorySettings settings = null) where T : IEntity
        {
            // ToList materialises the sequence into a new List, and the repository keeps and
            // exposes that list rather than the caller's source.
            var list = entities.ToList();
            var lvSettings = _listViewSettingsService.GetDefaultSettings(entityType, true, false);
            var formSettingsProvider = new ListListViewFormSettingsProvider { ListViewSettings = lvSettings };
            // A caller-supplied settings object is used unchanged, so entityType then only affects
            // which default list view settings are loaded.
            var repositorySettings = settings ??
                            new ListEntitiesRepositorySettings
                            {
                                Filter = Expression.Empty,
                                PossibleChildTypes = null,
                                CollectionItemEntityType = entityType
                            };
            return new ListEntitiesRepository<T>(list, formSettingsProvider, repositorySettings,_expressionEvaluator);
        }

        public ListEntitiesRepository<T> GetListEntitiesRepository<T>(IEnumerable<T> entities,
                                                                      EntityType entityType,
                                                                      ListViewSettings listViewSettings,
                                                                      ListEntitiesRepositorySettings settings = null) where T : IEntity
        {
            var list = entities.ToList();
            var formSettingsProvider = new ListListViewFormSettingsProvider { ListViewSettings = listViewSettings };
            var repositorySettings = settings ?? new ListEntitiesRepositorySettings
            {
                Filter = Expression.Empty,
                PossibleChildTypes = null,
                CollectionItemEntityType = entityType
            };
            return new ListEntitiesRepository<T>(list, formSettingsProvider, repositorySettings, _expressionEvaluator);
        }

        /// <summary>
        /// Repository settings are derived from the array's owner property. Passing container makes
        /// the settings' Filter getter apply the container's extended data on every read.
        /// </summary>
        public ListEntitiesRepository<T> GetListEntitiesRepository<T>(IArrayType<T> array, ListViewSettings listViewSettings,
                                                                      IEntity container) where T : class, IEntity
        {
            var formSettingsProvider = new ListListViewFormSettingsProvider { ListViewSettings = listViewSettings };
            var settings = new ListEntitiesRepositorySettings
            {
                Filter = array.OwnerProperty.GetFilterExpression(array.Owner,_expressionParsing),
                PossibleChildTypes = array.OwnerProperty.GetChildTypes(),
                CollectionItemEntityType = array.OwnerProperty.GetDataType(),
                Container = container
            };
            // The repository works on a list copied from the array at this point, so items added
            // to the array later are not seen.
            return new ListEntitiesRepository<T>(array.ToList(), formSettingsProvider, settings, _expressionEvaluator);
        }

        public DbEntitiesRepository<T> GetDbEntitiesRepositoryWithDefaultSettings<T>(EntityType entityType, Expression filter, IEnumerable<EntityType> childTypes = null) where T : IEntity
        {
            var lvSettings = _listViewSettingsService.GetDefaultSettings(entityType, true, true);
            // The callback edits the settings the repository builds. Filter is always replaced,
            // even with null. PossibleChildTypes is replaced only when childTypes is given,
            // otherwise the repository's own value is kept.
            return new DbEntitiesRepository<T>(entityType, lvSettings, _entityManager, s =>
            {
                s.Filter = filter;
                s.PossibleChildTypes = childTypes ?? s.PossibleChildTypes;
            });
        }

        public DbEntitiesRepository<T> GetDbEntitiesRepository<T>(EntityType entityType, ListViewSettings listViewSettings, Action<DbEntitiesRepositorySettings> customise) where T : IEntity
        {
            return new DbEntitiesRepository<T>(entityType, listViewSettings, _entityManager, customise);
        }

        public DbEntitiesRepository<T> GetDbEntitiesRepository<T>(IArrayType<T> array, ListViewSettings listViewSettings) where T : class, IEntity
        {
            // The item entity type comes from the array's owner property rather than from T.
            var dbRepository = GetDbEntitiesRepository<T>(array.OwnerProperty.GetDataType(), listViewSettings, s =>
            {
                s.PossibleChildTypes = array.OwnerProperty.GetChildTypes();
            });
            // The cast throws an InvalidCastException if the repository's Settings is not a
            // DbEntitiesRepositorySettings.
            var settings = (DbEntitiesRepositorySettings)dbRepository.Settings;
            // Select is deferred, so a non-empty array's UIDs are read each time UidList is
            // enumerated. An array that is empty at this moment gets a fixed empty array that
            // never grows.
            settings.UidList = array.Any() ? array.Select(e => e.UID) : new IUniqueIdentifier[]{};
            return dbRepository;
        }
    }
}
