/*
 * Builds, for a standard or a real object, one entry per counter holding that counter's resources,
 * plus the resources grouped by counter class. Both extension methods take counters and resources
 * from GetCountersAndResouces. They create a CounterAndResourceItem for each counter and pass it
 * the resources whose CounterClass matches. LoadResources fills each item with, per resource kind,
 * the first resource found and the first one owned by another object (the parent).
 * IsResourceActual and the TakenFromParent properties then read those slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.ToirObjectStructure
{
    public static class ToirObjectHelper
    {
        /// <summary>
        /// Passing includeResourcesOfDetails restricts the counters and the grouped Resources to
        /// those whose StandardDetail is in the list. Null means no restriction.
        /// </summary>
        public static CounterAndResourceMap CreateCounterAndResourceMap(this BaseStandardToirObject baseStandardToirObject, IEnumerable<BaseStandardToirObject> includeResourcesOfDetails = null)
        {
            // Materialized once, so the Contains calls in the filters below do not re-enumerate
            // the caller's sequence on every test.
            var includeResourcesOfDetailsArray = includeResourcesOfDetails?.ToArray();
            var (countersAll, resourcesAll) = baseStandardToirObject.GetCountersAndResouces(includeResourcesOfDetailsArray, false);

            var counters = countersAll;
            if (includeResourcesOfDetails != null)
            {
                // Deferred filter; it runs when the foreach below enumerates counters.
                counters = counters.Where(counter => includeResourcesOfDetailsArray.Contains(counter.StandardDetail));
            }

            var result = new CounterAndResourceMap();

            foreach (var counter in counters)
            {
                // Matching runs against resourcesAll, not the detail-filtered set, so an item
                // receives every resource of its counter class.
                var resources = resourcesAll.Where(resource => resource.CounterClass == counter.CounterClass).ToList();

                var item = new CounterAndResourceItem(counter, baseStandardToirObject);
                item.LoadResources(resources);
                result.Add(item);
            }

            IEnumerable<IResource> resourcesForGroup = resourcesAll;
            if (includeResourcesOfDetails != null)
            {
                resourcesForGroup = resourcesForGroup.Where(resource => includeResourcesOfDetailsArray.Contains(resource.StandardDetail));
            }

            // GroupBy is deferred, so the grouping is recomputed each time Resources is
            // enumerated.
            var groups = resourcesForGroup.GroupBy(resource => resource.CounterClass);

            result.Resources = groups;
            return result;
        }

        /// <summary>
        /// No detail filtering here. The asserts come first because the CounterAndResourceItem
        /// constructor reads StandardToirObject from the real object.
        /// </summary>
        public static CounterAndResourceMap CreateCounterAndResourceMap(this BaseRealToirObject baseRealToirObject)
        {
            AssertHelper.AssertNotNull(baseRealToirObject, nameof(baseRealToirObject));
            AssertHelper.AssertNotNull(baseRealToirObject.StandardToirObject, "baseRealToirObject.StandardToirObject");

            var (countersAll, resourcesAll) = baseRealToirObject.GetCountersAndResouces(false, true);

            var result = new CounterAndResourceMap();

            foreach (var counter in countersAll)
            {
                var resources = resourcesAll.Where(res => res.CounterClass == counter.CounterClass).ToList();

                var item = new CounterAndResourceItem(counter, baseRealToirObject);
                item.LoadResources(resources);
                result.Add(item);
            }

            var groups = resourcesAll.GroupBy(resource => resource.CounterClass);

            result.Resources = groups;
            return result;
        }
    }

    /// <summary>
    /// The list holds one item per counter, and Resources keeps every resource grouped by counter
    /// class.
    /// </summary>
    public class CounterAndResourceMap : List<CounterAndResourceItem>
    {
        public IEnumerable<IGrouping<ICounterClass, IResource>> Resources { get; set; }

        /// <summary>
        /// Flattens every group whose Key equals the counter's class into one list, then loads it.
        /// This rebuilds an item from an existing Resources grouping without querying the object
        /// again.
        /// </summary>
        public static CounterAndResourceItem CreateItem(ICounter counter, BaseStandardToirObject baseStandardToirObject, IEnumerable<IGrouping<ICounterClass, IResource>> resources)
        {
            var resourcesOfItem = resources.Where(map => map.Key == counter.CounterClass).SelectMany(map => map).ToList();

            var item = new CounterAndResourceItem(counter, baseStandardToirObject);
            item.LoadResources(resourcesOfItem);
            return item;
        }

        /// <summary>
        /// Picks the item's parent resource of the same kind. A ResourceKind outside the four
        /// handled cases is never actual.
        /// </summary>
        public static bool IsResourceActual(IResource resource, CounterAndResourceItem item)
        {
            switch (resource.ResourceKind)
            {
                case ResourceKind.BeforeFirstRepair:
                    return IsResourceActual(resource, item.ParentBeforeFirstRepair);
                case ResourceKind.BetweenRepair:
                    return IsResourceActual(resource, item.ParentBetweenRepair);
                case ResourceKind.Assigned:
                    return IsResourceActual(resource, item.ParentAssigned);
                case ResourceKind.Guarantee:
                    return IsResourceActual(resource, item.ParentGuaranteed);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Checks run in order: a missing resource or a resource with neither owner gives false,
        /// and a missing parent gives true. Example: same standard, with the resource starting a
        /// day before the parent's DateFrom, gives false. Starting the same day or later gives
        /// true.
        /// </summary>
        public static bool IsResourceActual(IResource resource, IResource parentDetailResource)
        {
            if (resource == null || (resource.Detail == null && resource.StandardDetail == null))
            {
                return false;
            }

            if (parentDetailResource == null)
            {
                return true;
            }

            // A resource of a real detail is compared through that detail's standard, so real and
            // standard resources meet on the same level.
            var detailStandard = resource.Detail != null ? resource.Detail.StandardDetail : resource.StandardDetail;

            if (detailStandard == null)
            {
                return false;
            }

            // A parent without a standard cannot be matched, so the resource is kept.
            if (parentDetailResource.StandardDetail == null)
            {
                return true;
            }

            return detailStandard != parentDetailResource.StandardDetail || resource.DateFrom >= parentDetailResource.DateFrom;
        }
    }

    /// <summary>
    /// One counter with its four resource kinds for one object. ToirObject is set only when the
    /// item was built for a real object, and that choice decides how ownership is compared.
    /// </summary>
    public class CounterAndResourceItem
    {
        public CounterAndResourceItem(ICounter counter, BaseStandardToirObject standardToirObject)
        {
            this.StandardToirObject = standardToirObject;
            this.Counter = counter;
        }

        /// <summary>
        /// StandardToirObject is copied from the real object, so CounterIsPersonal also works for
        /// real items.
        /// </summary>
        public CounterAndResourceItem(ICounter counter, BaseRealToirObject toirObject)
        {
            this.ToirObject = toirObject;
            this.StandardToirObject = toirObject.StandardToirObject;
            this.Counter = counter;
        }

        public ICounter Counter { get; private set; }

        public BaseStandardToirObject StandardToirObject { get; private set; }

        public BaseRealToirObject ToirObject { get; private set; }

        public IResource BeforeFirstRepair { get; set; }

        public IResource BetweenRepair { get; set; }

        public IResource Assigned { get; set; }

        public IResource Guaranteed { get; set; }

        public IResource ParentBeforeFirstRepair { get; set; }

        public IResource ParentBetweenRepair { get; set; }

        public IResource ParentAssigned { get; set; }

        public IResource ParentGuaranteed { get; set; }

        /// <summary>
        /// True when the counter's StandardDetail equals this item's standard object, meaning the
        /// counter was defined here rather than inherited.
        /// </summary>
        public bool CounterIsPersonal => Counter != null && Equals(Counter.StandardDetail, StandardToirObject);

        /// <summary>
        /// A missing resource counts as taken from the parent. Otherwise real items compare the
        /// resource's Detail with the real object, and standard items compare its StandardDetail
        /// with the standard object.
        /// </summary>
        public bool BeforeFirstRepairIsTakenFromParent
        {
            get
            {
                if (BeforeFirstRepair == null)
                {
                    return true;
                }

                if (ToirObject != null)
                {
                    return !Equals(BeforeFirstRepair.Detail, ToirObject);
                }
                else
                {
                    return !Equals(BeforeFirstRepair.StandardDetail, StandardToirObject);
                }

            }
        }

        /// <summary>
        /// Same ownership rule as BeforeFirstRepairIsTakenFromParent, applied to BetweenRepair.
        /// </summary>
        public bool BetweenRepairIsTakenFromParent
        {
            get
            {
                if (BetweenRepair == null)
                {
                    return true;
                }

                if (ToirObject != null)
                {
                    return !Equals(BetweenRepair.Detail, ToirObject);
                }
                else
                {
                    return !Equals(BetweenRepair.StandardDetail, StandardToirObject);
                }

            }
        }

        /// <summary>
        /// Same ownership rule, applied to Assigned.
        /// </summary>
        public bool AssignedIsTakenFromParent
        {
            get
            {
                if (Assigned == null)
                {
                    return true;
                }

                if (ToirObject != null)
                {
                    return !Equals(Assigned.Detail, ToirObject);
                }
                else
                {
                    return !Equals(Assigned.StandardDetail, StandardToirObject);
                }

            }
        }

        /// <summary>
        /// Same ownership rule, applied to Guaranteed.
        /// </summary>
        public bool GuaranteedIsTakenFromParent
        {
            get
            {
                if (Guaranteed == null)
                {
                    return true;
                }

                if (ToirObject != null)
                {
                    return !Equals(Guaranteed.Detail, ToirObject);
                }
                else
                {
                    return !Equals(Guaranteed.StandardDetail, StandardToirObject);
                }

            }
        }

        /// <summary>
        /// Relies on ToirObject and StandardToirObject having been set by the constructor, because
        /// the parent filters compare against them. Input order decides which resource wins for
        /// each kind.
        /// </summary>
        public void LoadResources(IEnumerable<IResource> resources)
        {
            // Materialized so the eight FirstOrDefault scans do not enumerate a deferred query
            // eight times.
            resources = resources.ToArray();
            // The own slots take the first resource of each kind regardless of owner, so they may
            // hold a parent's resource.
            this.BeforeFirstRepair = resources.FirstOrDefault(res => res.ResourceKind == ResourceKind.BeforeFirstRepair);
            this.BetweenRepair = resources.FirstOrDefault(res => res.ResourceKind == ResourceKind.BetweenRepair);
            this.Assigned = resources.FirstOrDefault(res => res.ResourceKind == ResourceKind.Assigned);
            this.Guaranteed = resources.FirstOrDefault(res => res.ResourceKind == ResourceKind.Guarantee);

            // A parent slot takes the first resource of the kind not owned by this object, using
            // Detail for real items and StandardDetail for standard ones. Example: BetweenRepair
            // resources [P from a parent, O own] set both BetweenRepair and ParentBetweenRepair to
            // P.
            this.ParentBeforeFirstRepair = resources.FirstOrDefault(res => res.ResourceKind == ResourceKind.BeforeFirstRepair && ((this.ToirObject != null && !object.Equals(res.Detail, this.ToirObject)) || (this.ToirObject == null && !object.Equals(res.StandardDetail, this.StandardToirObject))));
            this.ParentBetweenRepair = resources.FirstOrDefault(res => res.ResourceKind == ResourceKind.BetweenRepair && ((this.ToirObject != null && !object.Equals(res.Detail, this.ToirObject)) || (this.ToirObject == null && !object.Equals(res.StandardDetail, this.StandardToirObject))));
            this.ParentAssigned = resources.FirstOrDefault(res => res.ResourceKind == ResourceKind.Assigned && ((this.ToirObject != null && !object.Equals(res.Detail, this.ToirObject)) || (this.ToirObject == null && !object.Equals(res.StandardDetail, this.StandardToirObject))));
            this.ParentGuaranteed = resources.FirstOrDefault(res => res.ResourceKind == ResourceKind.Guarantee && ((this.ToirObject != null && !object.Equals(res.Detail, this.ToirObject)) || (this.ToirObject == null && !object.Equals(res.StandardDetail, this.StandardToirObject))));
        }
    }
}
