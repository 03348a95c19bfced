/*
 * Holds the data used to deliver certificates: keyed containers of details, standard details,
 * placements, counter classes, counters, resources and counter total values, plus lookup tables
 * filled from outside. The getter methods answer from these lookup tables rather than from the
 * containers. The tables other than counters are keyed by an entity's Uid, while counters are
 * keyed by the standard-detail object itself. The containers are built in the constructor, and
 * several of their factories pass this instance into the objects they create, so those objects can
 * reach back to the shared data.
 */
using System.Collections.ObjectModel;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Entities.Lite;
using Dalritor.Toir.Interfaces.Manager;
using Dalritor.Toir.Interfaces.DeliverCertificate;
using Dalritor.Core.Extensions;
using Dalritor.Core.Common;
using System.Collections.Generic;

namespace Dalritor.Toir.Entities.CertificateDeliverCustomDb
{
    public class DeliverCertificateData : IDeliverCertificateData
    {
        /// <summary>
        /// Each container gets a factory that builds an element from a uid; Detail, StandardDetail,
        /// Counter, Resource and CounterTotalValue also receive this instance, while the placement
        /// and counter-class factories do not.
        /// </summary>
        public DeliverCertificateData()
        {
            Details = new ObjectContainer<IUniqueIdentifier, Detail>((uid) => new Detail(this, uid));
            StandardDetails = new ObjectContainer<IUniqueIdentifier, StandardDetail>((uid) => new StandardDetail(this, uid));
            StandardPlacements = new ObjectContainer<IUniqueIdentifier, StandardPlacement>((uid) => new StandardPlacement(uid));
            HelperPlacements = new ObjectContainer<IUniqueIdentifier, DetailPlacement>((uid) => new DetailPlacement());
            CounterClasses = new ObjectContainer<IUniqueIdentifier, CounterClass>((uid) => new CounterClass(uid));
            Counters = new ObjectContainer<IUniqueIdentifier, Counter>((uid) => new Counter(this, uid));
            Resources = new ObjectContainer<IUniqueIdentifier, Resource>((uid) => new Resource(this, uid));
            CounterTotalValues = new ObjectContainer<IUniqueIdentifier, CounterTotalValue>((uid) => new CounterTotalValue(this, uid));
        }

        /// <summary>
        /// Internal, unlike the other containers, so details are reachable only from within this
        /// assembly.
        /// </summary>
        internal ObjectContainer<IUniqueIdentifier, Detail> Details { get; private set; }
        public ObjectContainer<IUniqueIdentifier, StandardDetail> StandardDetails { get; private set; }
        public ObjectContainer<IUniqueIdentifier, StandardPlacement> StandardPlacements { get; private set; }
        public ObjectContainer<IUniqueIdentifier, DetailPlacement> HelperPlacements { get; private set; }
        public ObjectContainer<IUniqueIdentifier, CounterClass> CounterClasses { get; private set; }
        public ObjectContainer<IUniqueIdentifier, Counter> Counters { get; private set; }
        public ObjectContainer<IUniqueIdentifier, Resource> Resources { get; private set; }
        public ObjectContainer<IUniqueIdentifier, CounterTotalValue> CounterTotalValues { get; private set; }
        /// <summary>
        /// Has a public setter and no initializer, so it stays null until a caller assigns a
        /// dictionary.
        /// </summary>
        public Dictionary<IStandardDetail, ReadOnlyCollection<Counter>> CountersForStandardDetail { get; set; }
        public Dictionary<IUniqueIdentifier, IProcess> LastProcessForDetail { get; } = new Dictionary<IUniqueIdentifier, IProcess>();
        public Dictionary<IUniqueIdentifier, List<IResource>> ResourceListForDetail { get; } = new Dictionary<IUniqueIdentifier, List<IResource>>();
        public Dictionary<IUniqueIdentifier, List<IResource>> ResourceListForStandardDetail { get; } = new Dictionary<IUniqueIdentifier, List<IResource>>();
        public Dictionary<IUniqueIdentifier, List<ICounterTotalValue>> TotalValueListForDetail { get; } = new Dictionary<IUniqueIdentifier, List<ICounterTotalValue>>();

        /// <summary>
        /// Looks up the detail's Uid with an explicit null fallback, so the result is null when no
        /// process has been recorded for that detail.
        /// </summary>
        public IProcess GetLatestRepairBeforeDateForDetail(IDetail detail)
        {
            return LastProcessForDetail.MaybeGet(detail.Uid, (IProcess)null);
        }

        /// <summary>
        /// Reads the resource list stored under the detail's Uid through MultiGet.
        /// </summary>
        public IEnumerable<IResource> GetResourcesForDetail(IDetail detail)
        {
            return ResourceListForDetail.MultiGet(detail.Uid);
        }

        public IEnumerable<IResource> GetResourcesForStandardDetail(IStandardDetail standardDetail)
        {
            return ResourceListForStandardDetail.MultiGet(standardDetail.Uid);
        }

        public IEnumerable<ICounterTotalValue> GetTotalValuesForDetail(IDetail detail)
        {
            return TotalValueListForDetail.MultiGet(detail.Uid);
        }

        /// <summary>
        /// Passes the standard-detail object, not its Uid, as the key, so the lookup depends on how
        /// that object compares for equality.
        /// </summary>
        public IEnumerable<ICounter> GetCountersForStandardDetail(IStandardDetail standardDetail)
        {
            return CountersForStandardDetail.MultiGet(standardDetail);
        }
    }
}
