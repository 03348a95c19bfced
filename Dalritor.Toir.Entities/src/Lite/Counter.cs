/*
 * Describes a counter bound to a DeliverCertificateData store, which it uses to turn stored uids
 * into related objects when they are read. The standard detail is looked up again from
 * StandardDetailUid on each read. The counter class goes through a DependentValueCache, which
 * looks it up only once. Identity is the uid given at construction.
 */
using System;
using Dalritor.Core.Common;
using Dalritor.Core.Extensions;
using Dalritor.Toir.Entities.CertificateDeliverCustomDb;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.Lite
{
    public class Counter : ICounter
    {
        /// <summary>
        /// Set CounterClassCache.Argument to the counter class uid before CounterClass is first
        /// read. Until then CounterClass returns null, and once the lookup has run, its result
        /// stays fixed even if Argument later changes.
        /// </summary>
        public DependentValueCache<IUniqueIdentifier, ICounterClass> CounterClassCache { get; }
        ICounterClass ICounter.CounterClass => CounterClassCache.Value;

        public bool      CountSne           { get; set; }
        public bool      CountPpr           { get; set; }
        public bool      CountGuarantee     { get; set; }
        public IStandardDetail StandardDetail => _detailsCache.StandardDetails.GetOrCreate(StandardDetailUid);
        public IUniqueIdentifier StandardDetailUid { get; set; }
        public CounterInheritance Inheritance { get; set; }
        public string    Name               { get; set; }
        public IUniqueIdentifier Uid            => _uid;

        internal Counter(DeliverCertificateData detailsCache, IUniqueIdentifier uid)
        {
            if (detailsCache == null) throw new ArgumentNullException(nameof(detailsCache));
            if (uid == null) throw new ArgumentNullException(nameof(uid));

            _detailsCache = detailsCache;
            _uid = uid;
            // The lambda captures the same store, so the class lookup resolves against the store
            // that serves the counter's other references.
            CounterClassCache = new DependentValueCache<IUniqueIdentifier, ICounterClass>(ccUid => _detailsCache.CounterClasses.MaybeGet(ccUid));
        }

        private readonly DeliverCertificateData _detailsCache;
        private readonly IUniqueIdentifier _uid;

        /// <summary>
        /// Counters are equal when their uids are equal; names, flags and inheritance are ignored.
        /// </summary>
        public bool Equals(ICounter other)
        {
            if (other == null) return false;
            return Uid.Equals(other.Uid);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
