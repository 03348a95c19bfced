/*
 * Builds entity repositories of two kinds: ListEntitiesRepository over an in-memory sequence or an
 * IArrayType, and DbEntitiesRepository over an entity type or an IArrayType. Each kind has a
 * variant with default settings and variants taking explicit ListViewSettings.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.Arrays;

namespace Dalritor.Core.DataStruct.EntityCollections
{
    public interface IEntityRepositoryFactory
    {
        ListEntitiesRepository<T> GetListEntitiesRepositoryWithDefaultSettings<T>(IEnumerable<T> entities, EntityType entityType, ListEntitiesRepositorySettings settings = null) where T : IEntity;
        ListEntitiesRepository<T> GetListEntitiesRepository<T>(IEnumerable<T> entities, EntityType entityType, ListViewSettings listViewSettings, ListEntitiesRepositorySettings settings = null) where T : IEntity;
        /// <summary>
        /// The IArrayType overloads need T to be a reference type, because IArrayType&lt;T&gt;
        /// constrains T to class.
        /// </summary>
        ListEntitiesRepository<T> GetListEntitiesRepository<T>(IArrayType<T> array, ListViewSettings listViewSettings, IEntity container) where T : class, IEntity;

        DbEntitiesRepository<T> GetDbEntitiesRepositoryWithDefaultSettings<T>(EntityType entityType, Expression filter, IEnumerable<EntityType> childTypes = null) where T : IEntity;
        /// <summary>
        /// customise is a callback over the DbEntitiesRepositorySettings.
        /// </summary>
        DbEntitiesRepository<T> GetDbEntitiesRepository<T>(EntityType entityType, ListViewSettings listViewSettings, Action<DbEntitiesRepositorySettings> customise) where T : IEntity;
        DbEntitiesRepository<T> GetDbEntitiesRepository<T>(IArrayType<T> array, ListViewSettings listViewSettings) where T : class, IEntity;
    }
}
