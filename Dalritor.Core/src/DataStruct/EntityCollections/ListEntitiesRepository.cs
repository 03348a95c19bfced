/*
 * Serves entities from an in-memory List. InternalGetEntities filters by AdditionalFilter, then
 * orders by Sort, and returns an array snapshot. Every read path builds on it: paging slices that
 * snapshot, and the extended-data methods wrap each entity in an EntityResult with the list view's
 * calculated properties evaluated through the expression evaluator. Async loading is not offered.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.EntityCollections
{
    public class ListEntitiesRepository<T> : IEntitiesRepository<T> where T : IEntity
    {
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly List<T> _entities;

        public ListEntitiesRepository(List<T> entities, IListViewFormSettingsProvider listViewFormSettingsProvider, IEntitiesRepositorySettings entitiesRepositorySettings, IExpressionEvaluator expressionEvaluator)
        {
            // The list is kept without copying, and Entities returns this same instance, so edits
            // made through it affect every later query.
            _entities = entities;
            ListViewFormSettingsProvider = listViewFormSettingsProvider;
            Settings = entitiesRepositorySettings;
            _expressionEvaluator = expressionEvaluator;
        }

        public Expression AdditionalFilter { get; set; }

        public List<OrderByProperty> Sort { get; set; }

        public IEntitiesRepositorySettings Settings { get; }

        public IListViewFormSettingsProvider ListViewFormSettingsProvider { get; }

        public List<T> Entities
        {
            get { return _entities; }
        }
        /// <summary>
        /// With no filter and no sort the working list is _entities itself, but ToArray still
        /// returns a separate snapshot.
        /// </summary>
        private T[] InternalGetEntities()
        {
            List<T> filteredList;
            if (AdditionalFilter != null)
                filteredList = _entities.Where(entity => AdditionalFilter.IsSatisfy(entity, _expressionEvaluator)).ToList();
            else
                filteredList = _entities;

            List<T> sortedList;
            if (Sort != null)
            {
                // Sorting works on a fresh copy, so whatever EntitySortUtils.Sort does to the list
                // it is given, _entities keeps its order.
                sortedList = filteredList.ToList();
                var orderedDictionary =
                    OrderedDictionaryHelper.ToOrderedDictionary(Sort, prop => (IProperty)prop.Property, prop => prop.Direction);
                EntitySortUtils.Sort(sortedList, orderedDictionary);
            }
            else
                sortedList = filteredList;
            return sortedList.ToArray();
        }

        public ReadOnlyCollection<T> GetEntities()
        {
            return new ReadOnlyCollection<T>(InternalGetEntities());
        }

        public ReadOnlyCollection<EntityResult> GetEntitiesWithExtendedData()
        {
            // Maps each calculated property's Id to its CalcExpression. ToDictionary throws if two
            // calculated properties share an Id.
            var calculatedProps = ListViewFormSettingsProvider.ListViewSettings.View.Properties.Where(p => p.IsCalculated).ToDictionary(p => p.Id, q => q.CalcExpression);
            return InternalGetEntities().Select(e =>
            {
                var result = new EntityResult(e);
                foreach (var prop in calculatedProps)
                {
                    string infoAbout;
                    // Each calculated expression is evaluated against each entity, and the extra
                    // information from the out parameter is discarded.
                    var value = _expressionEvaluator.Evaluate(prop.Value, e, out infoAbout, null);
                    result.AdditionalCalculatedValues.Add(prop.Key, value);
                }
                return result;
            }).ToReadOnlyCollection();
        }

        public ReadOnlyCollection<EntityResult> GetEntitiesWithExtendedData(RecordsPaging paging, out int totalCount)
        {
            var calculatedProps = ListViewFormSettingsProvider.ListViewSettings.View.Properties.Where(p => p.IsCalculated).ToDictionary(p => p.Id, q => q.CalcExpression);
            // totalCount is the filtered count before paging; for example, with 30 matching
            // entities and a page of offset 20, count 10, it is 30 while 10 items are returned.
            totalCount = GetCount();
            return GetEntities(paging).Select(e =>
            {
                var result = new EntityResult(e);
                foreach (var prop in calculatedProps)
                {
                    string infoAbout;
                    var value = _expressionEvaluator.Evaluate(prop.Value, e, out infoAbout, null);
                    result.AdditionalCalculatedValues.Add(prop.Key, value);
                }
                return result;
            }).ToReadOnlyCollection();
        }

        public ReadOnlyCollection<T> GetEntities(Paging paging, out RetrieveOptions options)
        {
            // options is always null for an in-memory source.
            options = null;
            return GetEntities(PagingToRecordsPaging(paging));
        }

        public ReadOnlyCollection<T> GetEntities(RecordsPaging recordsPaging)
        {
            var entities = InternalGetEntities();
            // A paging with no offset or no count returns everything. An offset past the end
            // yields an empty page, and the last page may be short.
            var page = recordsPaging.IsEmpty ? entities : entities.Skip(recordsPaging.Offset.Value).Take(recordsPaging.Count.Value);
            return page.ToReadOnlyCollection();
        }

        public IEntityAsyncCollection<EntityResult> GetEntityAsyncCollection()
        {
            // Callers are expected to check SupportAsync, which is false here.
            throw new NotSupportedException();
        }

        public bool SupportAsync
        {
            get { return false;}
        }

        public int GetCount()
        {
            // Evaluates the filter over every entity again on each call.
            return AdditionalFilter != null ? _entities.Count(entity => AdditionalFilter.IsSatisfy(entity, _expressionEvaluator)) : _entities.Count;
        }

        private RecordsPaging PagingToRecordsPaging(Paging paging)
        {
            // PageIndex 2 with PageSize 25 becomes offset 50, count 25; a null PageIndex means the
            // first page.
            return new RecordsPaging(paging.PageSize * (paging.PageIndex ?? 0), paging.PageSize);
        }

    }
}
