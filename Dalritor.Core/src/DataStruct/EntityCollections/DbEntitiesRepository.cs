/*
 * Reads entities of one type through an entity manager, building every query from a shared
 * settings object plus this instance's AdditionalFilter and Sort. Each read calls
 * CreateRetrieveOptions, which ANDs the two filters, prefers Sort over DefaultSort, and adds
 * stored and calculated columns; the read methods then add paging and pass the options to the
 * manager. The second constructor derives the settings from a list view and lets a callback adjust
 * them. Options are rebuilt on every read, so filter or sort changes apply to the next one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.EntityCollections
{
    /// <summary>
    /// Хранилище сущностей, читающее их из БД через менеджер сущностей по настройкам
    /// <see cref="DbEntitiesRepositorySettings"/>.
    /// </summary>
    public class DbEntitiesRepository<T> : IEntitiesRepository<T> where T : IEntity
    {
        private readonly DbEntitiesRepositorySettings _settings;
        private readonly IEntityManager _entityManager;

        public DbEntitiesRepository(DbEntitiesRepositorySettings settings, IEntityManager entityManager)
        {
            _settings = settings;
            _entityManager = entityManager;
        }

        /// <summary>
        /// Settings taken from the list: its stored columns, its sorting and its row limit; customise
        /// then changes them.
        /// </summary>
        public DbEntitiesRepository(EntityType entityType, ListViewSettings listViewSettings, IEntityManager entityManager,
            Action<DbEntitiesRepositorySettings> customise)
            : this(new DbEntitiesRepositorySettings
            {
                CollectionItemEntityType = entityType,
                ListViewSettings = listViewSettings,
                PropertiesToLoad = DbEntitiesRepositorySettings.CreatePropertiesToLoad(listViewSettings, true),
                DefaultSort = listViewSettings?.View?.GetSorting().Select(s => new OrderByProperty(s.Item1, s.Item2)).ToList() ?? new List<OrderByProperty>(),
                Top = listViewSettings?.View?.MaxRowNumber
            }, entityManager)
        {
            // Runs after the chained constructor has filled the settings, so the callback sees the
            // list's columns, sort and Top and can override them.
            customise?.Invoke(_settings);
        }

        /// <summary>
        /// ANDed onto the settings' filter at every read and count; null counts as an empty
        /// expression.
        /// </summary>
        public Expression AdditionalFilter { get; set; }

        public List<OrderByProperty> Sort { get; set; }

        public IEntitiesRepositorySettings Settings => _settings;

        public IListViewFormSettingsProvider ListViewFormSettingsProvider => _settings;

        public bool SupportAsync => true;

        private RetrieveOptions CreateRetrieveOptions()
        {
            // Both filter parts default to Expression.Empty so And always gets two operands;
            // reading _settings.Filter may also apply the container's extended data.
            var options = new RetrieveOptions(_settings.CollectionItemEntityType)
            {
                Filter = (_settings.Filter ?? Expression.Empty).And(AdditionalFilter ?? Expression.Empty),
                PossibleChildTypes = _settings.PossibleChildTypes,
                RefreshFromDb = _settings.RefreshFromDb,
                UidList = _settings.UidList,
                Top = _settings.Top,
                OrderBy = Sort ?? _settings.DefaultSort,
            };
            // Leaving the property list untouched when null means all properties load, per the
            // settings' rule.
            if (_settings.PropertiesToLoad != null)
            {
                options.AddProperties(_settings.PropertiesToLoad);
            }
            // Calculated columns are not loaded as stored properties; their expressions are passed
            // keyed by column Id for the manager to compute. Calculated columns without an
            // expression are skipped.
            var calculatedProperties = _settings.ListViewSettings?.View?.Properties.Where(p => p.IsCalculated && p.CalcExpression != null).ToList();
            if (calculatedProperties != null && calculatedProperties.Any())
            {
                options.AdditionalCalculatedValuesDefinition = calculatedProperties.ToDictionary(p => p.Id, p => p.CalcExpression);
            }
            return options;
        }

        public ReadOnlyCollection<T> GetEntities()
        {
            return _entityManager.GetEntities(CreateRetrieveOptions()).Cast<T>().ToReadOnlyCollection();
        }

        public ReadOnlyCollection<EntityResult> GetEntitiesWithExtendedData()
        {
            return _entityManager.GetEntitiesEx(CreateRetrieveOptions()).Entities.ToReadOnlyCollection();
        }

        public ReadOnlyCollection<EntityResult> GetEntitiesWithExtendedData(RecordsPaging paging, out int totalCount)
        {
            var options = CreateRetrieveOptions();
            // Empty paging leaves offset and count unset, so the whole filtered set is read.
            if (!paging.IsEmpty)
            {
                options.RecordOffset = paging.Offset;
                options.RecordCount = paging.Count;
            }
            var result = _entityManager.GetEntitiesEx(options);
            // Without paging, the loaded count is the total. With paging, a separate count query
            // gives it: offset 40 and count 20 return up to 20 records while totalCount may be
            // 135.
            totalCount = paging.IsEmpty ? result.Entities.Count : GetCount();
            return result.Entities.ToReadOnlyCollection();
        }

        public ReadOnlyCollection<T> GetEntities(Paging paging, out RetrieveOptions options)
        {
            options = CreateRetrieveOptions();
            options.PageIndex = paging.PageIndex ?? 0;
            options.PageSize = paging.PageSize;
            return _entityManager.GetEntities(options).Cast<T>().ToReadOnlyCollection();
        }

        public ReadOnlyCollection<T> GetEntities(RecordsPaging recordsPaging)
        {
            var options = CreateRetrieveOptions();
            if (!recordsPaging.IsEmpty)
            {
                options.RecordOffset = recordsPaging.Offset;
                options.RecordCount = recordsPaging.Count;
            }
            return _entityManager.GetEntities(options).Cast<T>().ToReadOnlyCollection();
        }

        /// <summary>
        /// The loading task is created here and started by the collection's first read.
        /// </summary>
        public IEntityAsyncCollection<EntityResult> GetEntityAsyncCollection()
        {
            // Options are fixed now, so filter or sort changes made after this call do not affect
            // this collection.
            var options = CreateRetrieveOptions();
            var collection = new EntityAsyncCollection();
            collection.Task = new Task(() =>
            {
                try
                {
                    // Any exception, even one raised partway through, goes to NotifyOnError, and
                    // EndEntitiesLoading is then not called.
                    foreach (var entityResult in _entityManager.GetEntitiesEx(options).Entities)
                    {
                        collection.AddEntityResult(entityResult);
                    }
                    collection.EndEntitiesLoading();
                }
                catch (Exception e)
                {
                    collection.NotifyOnError(e);
                }
            });
            return collection;
        }

        /// <summary>
        /// Same filter and child types as the reads, but Top, sort, UidList and paging are ignored.
        /// </summary>
        public int GetCount()
        {
            return _entityManager.GetEntitiesCount(_settings.CollectionItemEntityType,
                (_settings.Filter ?? Expression.Empty).And(AdditionalFilter ?? Expression.Empty), _settings.PossibleChildTypes);
        }
    }
}
