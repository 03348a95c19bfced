/*
 * Describes a resource for a detail or standard detail, with its kind, value, validity period,
 * action and source document. Related objects are resolved through the shared
 * DeliverCertificateData. The detail and the standard detail are fetched again from their uids on
 * every read, while the counter class is looked up once through a DependentValueCache.
 */
using System;
using Dalritor.Core.Common;
using Dalritor.Toir.Entities.CertificateDeliverCustomDb;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.Lite
{
    public class Resource : IResource
    {
        /// <summary>
        /// Set CounterClassCache.Argument to the class uid before CounterClass is read. Earlier
        /// reads return null, and once a class has been looked up, later changes to Argument are
        /// ignored.
        /// </summary>
        public DependentValueCache<IUniqueIdentifier, ICounterClass> CounterClassCache { get; }
        public ICounterClass CounterClass => CounterClassCache.Value;

        public IStandardDetail StandardDetail => _detailsCache.StandardDetails.GetOrCreate(StandardDetailUid);
        public IUniqueIdentifier StandardDetailUid { get; set; }

        public IDetail   Detail         => _detailsCache.Details.MaybeGet(DetailUid);
        public IUniqueIdentifier DetailUid { get; set; }

        public ResourceKind  ResourceKind { get; set; }
        public IValue        Value        { get; set; }
        public DateTime      DateFrom     { get; set; }
        public ResourceAction       Action       { get; set; }
        public IUniqueIdentifier         DocumentId   { get; set; }
        /// <summary>
        /// DateTo is nullable while DateFrom is not, so a resource may have a start date and no end
        /// date.
        /// </summary>
        public DateTime? DateTo { get; set; }

        public IUniqueIdentifier Uid => _uid;

        internal Resource(DeliverCertificateData detailsCache, IUniqueIdentifier uid)
        {
            if (detailsCache == null) throw new ArgumentNullException(nameof(detailsCache));
            if (uid == null) throw new ArgumentNullException(nameof(uid));

            _detailsCache = detailsCache;
            _uid = uid;

            CounterClassCache = new DependentValueCache<IUniqueIdentifier, ICounterClass>(ccUid => _detailsCache.CounterClasses.MaybeGet(ccUid));
        }

        private readonly DeliverCertificateData _detailsCache;
        private readonly IUniqueIdentifier _uid;
    }
}
