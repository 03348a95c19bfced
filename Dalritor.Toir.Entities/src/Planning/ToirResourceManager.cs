/*
 * Builds, for one planning object, a context of resource items per detail and per standard detail,
 * split by counter class and resource kind. One filtered query loads the resource entities and
 * another loads the counter entities. The counter classes found for each standard detail decide
 * which counter-class lists exist, both for the standard detail and for every detail that uses it.
 * Resources are then grouped, ordered by start date and copied into those lists. Resources whose
 * counter class has no counter entity for that standard detail are left out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Toir.Algorithms.Plan;
using Dalritor.Toir.Entities.CertificateDeliverCustomDb.Data2;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.Planning
{
    /// <summary>
    /// Implements IResourceManager through a single method, GetContext. The class keeps no state
    /// between calls apart from the two injected services.
    /// </summary>
    public class ToirResourceManager : IResourceManager
    {
        /// <summary>
        /// Runs both entity queries in GetContext. The model used to build each query's retrieve
        /// options comes from _dataStructService.
        /// </summary>
        private readonly IEntityManager _entityManager;
        private readonly IDataStructService _dataStructService;

        public ToirResourceManager(IEntityManager entityManager, IDataStructService dataStructService)
        {
            _entityManager = entityManager;
            _dataStructService = dataStructService;
        }

        /// <summary>
        /// Copies the period and action of a resource into a new ResourceItem and appends it to the
        /// given list. A Cancel action stores a null Value, so a cancelled resource keeps its dates
        /// but carries no value.
        /// </summary>
        private void AddResourceItem(List<ResourceItem> resourceBeforeFirstRepairForDetailForDate, IResource resource)
        {
            resourceBeforeFirstRepairForDetailForDate.Add(new ResourceItem
            {
                From = resource.DateFrom,
                Value = resource.Action == ResourceAction.Cancel ? (IValue) null : resource.Value,
                To = resource.DateTo,
                Action = resource.Action
            });
        }

        /// <summary>
        /// Every detail in planningObject.AllDetails, and every distinct standard detail among
        /// them, gets an entry in each of the four per-kind dictionaries, even when no resource
        /// matches it. If AllDetails holds the same detail twice, building Counters throws.
        /// </summary>
        public IResourceManagerContext GetContext(IPlanningObject planningObject)
        {
            var context = new ResourceManagerContext();
            // A resource is selected if it is linked either to one of the concrete details or to
            // one of their standard details. This lets a single query serve both the per-detail
            // and the per-standard-detail tables.
            var baseFilter = Expression.Or(
                    Expression.In(Expression.EntityProperty("Realjnij_AiKI"),
                        planningObject.AllDetails.Select(d => d.Uid).ToArray()),
                    Expression.In(Expression.EntityProperty("Tipovoj_AiKI"),
                        planningObject.AllDetails.Select(d => d.StandardDetail.Uid).ToArray())
            );
            // Each loaded Resurs is projected into a Deliver2Resource holding only the fields used
            // below. That object is the IResource later passed to AddResourceItem.
            var packetResource = _entityManager.GetEntities<Resurs>(new RetrieveOptions<Resurs>(_dataStructService.GetModel())
            {
                Filter = baseFilter,
                LoadAllProperties = true
            }).Select(it=>new Deliver2Resource
            {
                Value = it.Value,
                CounterClass = it.CounterClass,
                Action = it.Action,
                DateFrom = it.DateFrom,
                DateTo = it.DateTo,
                ResourceKind = it.ResourceKind,
                Detail = it.Detail,
                StandardDetail = it.StandardDetail
            }).ToList();

            // Counters are looked up by standard detail only, so details sharing a standard detail
            // also share its counter classes.
            var counterFilter = Expression.In(Expression.EntityProperty("Tipovoj_AiKI"),
                planningObject.AllDetails.Select(d => d.StandardDetail.Uid).Distinct().ToArray());
            var counters = _entityManager.GetEntities<Schetchik>(new RetrieveOptions<Schetchik>(_dataStructService.GetModel())
            {
                Filter = counterFilter,
                LoadAllProperties = true
            });
            // Duplicate counter classes for a standard detail are collapsed, so each class gets
            // exactly one list under that standard detail. Without Distinct, the later Add calls
            // would throw on a repeated class.
            var standardCounters = counters.GroupBy(it => it.StandardDetail).ToDictionary(it => it.Key, it => it.Select(c=>c.CounterClass).Distinct().ToList());
            // A detail whose standard detail has no counters maps to a fresh empty list. Such a
            // detail still gets empty per-kind dictionaries below. Details that share a standard
            // detail share the same list instance.
            context.Counters = planningObject.AllDetails.ToDictionary(d => d, d => standardCounters.TryGetValue(d.StandardDetail, out List<ICounterClass> standardCounterClasses) ? standardCounterClasses : new List<ICounterClass>());
            context.ResourceAssigned = new Dictionary<IDetail, Dictionary<ICounterClass, List<ResourceItem>>>();
            context.ResourceBeforeFirstRepair = new Dictionary<IDetail, Dictionary<ICounterClass, List<ResourceItem>>>();
            context.ResourceBetweenRepair = new Dictionary<IDetail, Dictionary<ICounterClass, List<ResourceItem>>>();
            context.ResourceGuarantee = new Dictionary<IDetail, Dictionary<ICounterClass, List<ResourceItem>>>();

            // These four dictionaries hold the same split as the four above, keyed by standard
            // detail instead of by concrete detail.
            context.StandardResourceAssigned = new Dictionary<IStandardDetail, Dictionary<ICounterClass, List<ResourceItem>>>();
            context.StandardResourceBeforeFirstRepair = new Dictionary<IStandardDetail, Dictionary<ICounterClass, List<ResourceItem>>>();
            context.StandardResourceBetweenRepair = new Dictionary<IStandardDetail, Dictionary<ICounterClass, List<ResourceItem>>>();
            context.StandardResourceGuarantee = new Dictionary<IStandardDetail, Dictionary<ICounterClass, List<ResourceItem>>>();
            // Resources linked to a standard detail are nested by standard detail, then counter
            // class, then kind, and each innermost list is sorted by DateFrom. Because each target
            // list receives exactly one kind group, the lists in the context also come out in
            // DateFrom order.
            var standardResource = packetResource
                .Where(r => r.StandardDetail != null)
                .GroupBy(r => r.StandardDetail)
                .ToDictionary(it => it.Key, it => it.GroupBy(r => r.CounterClass).ToDictionary(res => res.Key, res =>res.GroupBy(r => r.ResourceKind).ToDictionary(gr => gr.Key, gr => gr.Cast<IResource>().OrderBy(r=>r.DateFrom).ToList())));
            // Distinct is needed because several details can share a standard detail, and
            // Dictionary.Add would throw on the second one.
            foreach (IStandardDetail detail in planningObject.AllDetails.Select(it => it.StandardDetail).Distinct())
            {
                var standardResourceAssigned = new Dictionary<ICounterClass, List<ResourceItem>>();
                context.StandardResourceAssigned.Add(detail, standardResourceAssigned);

                var standardResourceBetweenRepair = new Dictionary<ICounterClass, List<ResourceItem>>();
                context.StandardResourceBetweenRepair.Add(detail, standardResourceBetweenRepair);

                var standardResourceBeforeRepair = new Dictionary<ICounterClass, List<ResourceItem>>();
                context.StandardResourceBeforeFirstRepair.Add(detail, standardResourceBeforeRepair);

                var standardResourceGuarantee = new Dictionary<ICounterClass, List<ResourceItem>>();
                context.StandardResourceGuarantee.Add(detail, standardResourceGuarantee);

                // A standard detail with no resources gets an empty lookup. Its counter-class
                // lists are still created, but they stay empty.
                if (!standardResource.TryGetValue(detail, out Dictionary<ICounterClass, Dictionary<ResourceKind, List<IResource>>> resource)) resource = new Dictionary<ICounterClass, Dictionary<ResourceKind, List<IResource>>>();
                // Only counter classes taken from the counter entities get lists. Resources for
                // any other counter class are skipped.
                if (standardCounters.TryGetValue(detail, out List<ICounterClass> counterClasses))
                    foreach (ICounterClass counterClass in counterClasses)
                    {
                        var asssignedList = new List<ResourceItem>();
                        standardResourceAssigned.Add(counterClass, asssignedList);

                        var beforRepairList = new List<ResourceItem>();
                        standardResourceBetweenRepair.Add(counterClass, beforRepairList);

                        var betweenRepairList = new List<ResourceItem>();
                        standardResourceBeforeRepair.Add(counterClass, betweenRepairList);

                        var guaranteeList = new List<ResourceItem>();
                        standardResourceGuarantee.Add(counterClass, guaranteeList);
                        if (resource.TryGetValue(counterClass, out Dictionary<ResourceKind, List<IResource>> resourceDict))
                            foreach (var valuePair in resourceDict)
                            {
                                // For example, three Guarantee resources starting on days 5, 1 and
                                // 3 arrive here as days 1, 3, 5 and are appended in that order. A
                                // cancelled one among them is appended with a null Value.
                                foreach (IResource resourceItem in valuePair.Value)
                                {
                                    switch (resourceItem.ResourceKind)
                                    {
                                        case ResourceKind.BeforeFirstRepair:
                                            // The list names are crossed with the dictionaries
                                            // they were added to, so BeforeFirstRepair items
                                            // end up in StandardResourceBeforeFirstRepair and
                                            // BetweenRepair items in
                                            // StandardResourceBetweenRepair. Keep the kind, list
                                            // and dictionary pairing together when editing.
                                            AddResourceItem(betweenRepairList, resourceItem);
                                            break;
                                        case ResourceKind.BetweenRepair:
                                            AddResourceItem(beforRepairList, resourceItem);
                                            break;
                                        case ResourceKind.Assigned:
                                            AddResourceItem(asssignedList, resourceItem);
                                            break;
                                        case ResourceKind.Guarantee:
                                            AddResourceItem(guaranteeList, resourceItem);
                                            break;
                                        // A resource kind outside the four handled ones stops the
                                        // whole GetContext call with an exception; no partial
                                        // context is returned.
                                        default:
                                            throw new ArgumentOutOfRangeException();
                                    }
                                }
                            }
                    }
            }

            // The same nesting as for standard resources, built from resources linked to a
            // concrete detail. A resource linked to both a detail and a standard detail lands in
            // both sets of tables.
            var offeredResource = packetResource
                .Where(r => r.Detail != null)
                .GroupBy(r => r.Detail)
                .ToDictionary(it => it.Key, it => it.ToList().GroupBy(r => r.CounterClass).ToDictionary(res=>res.Key, res => res.GroupBy(r => r.ResourceKind).ToDictionary(gr => gr.Key, gr => gr.Cast<IResource>().OrderBy(r=>r.DateFrom).ToList())));
            // Unlike the loop above, this one runs over every detail, and it takes its counter
            // classes from context.Counters. A detail therefore has exactly the counter-class
            // lists of its standard detail.
            foreach (IDetail detail in planningObject.AllDetails)
            {
                var resourceAssigned = new Dictionary<ICounterClass, List<ResourceItem>>();
                context.ResourceAssigned.Add(detail, resourceAssigned);

                var resourceBetweenRepair = new Dictionary<ICounterClass, List<ResourceItem>>();
                context.ResourceBetweenRepair.Add(detail, resourceBetweenRepair);

                var resourceBeforeRepair = new Dictionary<ICounterClass, List<ResourceItem>>();
                context.ResourceBeforeFirstRepair.Add(detail, resourceBeforeRepair);

                var resourceGuarantee = new Dictionary<ICounterClass, List<ResourceItem>>();
                context.ResourceGuarantee.Add(detail, resourceGuarantee);

                // The lookup matches the grouped resource details against the AllDetails objects
                // by their equality, so resources whose detail does not compare equal to an
                // AllDetails entry are not found.
                if(!offeredResource.TryGetValue(detail, out Dictionary<ICounterClass, Dictionary<ResourceKind, List<IResource>>> resource))
                    resource = new Dictionary<ICounterClass, Dictionary<ResourceKind, List<IResource>>>();
                foreach (ICounterClass counterClass in context.Counters[detail])
                {
                    var asssignedList = new List<ResourceItem>();
                    resourceAssigned.Add(counterClass, asssignedList);

                    var beforRepairList = new List<ResourceItem>();
                    resourceBetweenRepair.Add(counterClass, beforRepairList);

                    var betweenRepairList = new List<ResourceItem>();
                    resourceBeforeRepair.Add(counterClass, betweenRepairList);

                    var guaranteeList = new List<ResourceItem>();
                    resourceGuarantee.Add(counterClass, guaranteeList);
                    // Resources of this detail whose counter class is not among its standard
                    // detail's counters are dropped, just as in the standard-detail loop.
                    if (resource.TryGetValue(counterClass, out Dictionary<ResourceKind, List<IResource>> resourceDict))
                        foreach (var valuePair in resourceDict)
                        {
                            foreach (IResource resourceItem in valuePair.Value)
                            {
                                switch (resourceItem.ResourceKind)
                                {
                                    case ResourceKind.BeforeFirstRepair:
                                        // As in the standard loop, the crossed list names still
                                        // route BeforeFirstRepair into
                                        // ResourceBeforeFirstRepair and BetweenRepair into
                                        // ResourceBetweenRepair.
                                        AddResourceItem(betweenRepairList, resourceItem);
                                        break;
                                    case ResourceKind.BetweenRepair:
                                        AddResourceItem(beforRepairList, resourceItem);
                                        break;
                                    case ResourceKind.Assigned:
                                        AddResourceItem(asssignedList, resourceItem);
                                        break;
                                    case ResourceKind.Guarantee:
                                        AddResourceItem(guaranteeList, resourceItem);
                                        break;
                                    default:
                                        throw new ArgumentOutOfRangeException();
                                }
                            }
                        }
                }
            }
            // Counters and all eight dictionaries are filled by this point. Every per-detail and
            // per-standard-detail entry exists, possibly with empty inner dictionaries or lists.
            return context;
        }
    }
}
