/*
 * Records a counter's accumulated SNE, PPR and guarantee totals for one detail as of a date. Only
 * the uids of the counter and the detail are stored. The Counter and Detail properties fetch those
 * objects from the shared DeliverCertificateData through MaybeGet on every read, so they follow
 * the store's current contents.
 */
using System;
using Dalritor.Core.Common;
using Dalritor.Toir.Entities.CertificateDeliverCustomDb;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.Lite
{
    public class CounterTotalValue : ICounterTotalValue
    {
        public IUniqueIdentifier Uid => _uid;
        public ICounter           Counter           => _detailsCache.Counters.MaybeGet(CounterUid);
        public IUniqueIdentifier CounterUid        { get; set; }
        public IDetail            Detail            => _detailsCache.Details.MaybeGet(DetailUid);
        public IUniqueIdentifier DetailUid         { get; set; }
        public DateTime           DateTime          { get; set; }
        public IValue             TotalSne          { get; set; }
        public IValue             TotalPpr          { get; set; }
        public IValue             TotalGuarantee    { get; set; }

        internal CounterTotalValue(DeliverCertificateData detailsCache, IUniqueIdentifier uid)
        {
            if (detailsCache == null) throw new ArgumentNullException(nameof(detailsCache));
            if (uid == null) throw new ArgumentNullException(nameof(uid));

            _detailsCache = detailsCache;
            _uid = uid;
        }

        private readonly DeliverCertificateData _detailsCache;
        private readonly IUniqueIdentifier _uid;

        public override string ToString()
        {
            // The counter appears through its own ToString, which for a Counter is its Name. The
            // date uses the current culture's short date pattern. TotalGuarantee is not included.
            return $"{Counter}: SNE={TotalSne}, PPR={TotalPpr}, на {DateTime.ToString("d")}";
        }
    }
}
