/*
 * Reads entities of a configured type for list views. IEntitiesRepositorySettings fixes the item
 * type, allowed child types, base filter, container, an optional Top limit and whether to refresh
 * from the database. IEntitiesRepository returns the entities plainly, with extended data, paged
 * with a total count or retrieve options, as an async collection (SupportAsync tells whether that
 * is offered), or as a count, narrowed by AdditionalFilter and ordered by Sort.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ModelEntityManager;

namespace Dalritor.Core.DataStruct.EntityCollections
{
    public interface IEntitiesRepositorySettings
    {
        EntityType CollectionItemEntityType { get; }
        IEnumerable<EntityType> PossibleChildTypes { get; }
        Expression Filter { get; }
        IEntity Container { get; }
        int? Top { get; set; }
        bool RefreshFromDb { get; set; }
    }

    public interface IEntitiesRepository<T> where T : IEntity
    {
        ReadOnlyCollection<T> GetEntities();
        ReadOnlyCollection<EntityResult> GetEntitiesWithExtendedData();
        ReadOnlyCollection<EntityResult> GetEntitiesWithExtendedData(RecordsPaging paging, out int totalCount);
        ReadOnlyCollection<T> GetEntities(Paging paging, out RetrieveOptions options);
        ReadOnlyCollection<T> GetEntities(RecordsPaging recordsPaging);
        IEntityAsyncCollection<EntityResult> GetEntityAsyncCollection();
        bool SupportAsync { get; }
        int GetCount();
        Expression AdditionalFilter { get; set; }
        List<OrderByProperty> Sort { get; set; }
        IEntitiesRepositorySettings Settings { get; }
        IListViewFormSettingsProvider ListViewFormSettingsProvider { get; }
    }
}
