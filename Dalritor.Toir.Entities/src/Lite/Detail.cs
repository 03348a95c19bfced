/*
 * Represents a concrete detail backed by a DeliverCertificateData store, holding its name, repair
 * number and key dates. The standard detail is not stored as an object. It is looked up from
 * StandardDetailUid on each read, so changing the uid is enough to change the standard detail.
 */
using System;
using Dalritor.Core.Common;
using Dalritor.Toir.Entities.CertificateDeliverCustomDb;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.Lite
{
    internal class Detail : IDetail
    {
        public IStandardDetail StandardDetail => _detailsCache.StandardDetails.GetOrCreate(StandardDetailUid);
        public IUniqueIdentifier StandardDetailUid { get; set; }

        public string Name { get; set; }
        public int RepairNumber { get; set; }
        public DateTime? ServiceStartDate { get;set; }
        public DateTime? ProductionDate { get; set; }
        public DateTime? LastRepairDate { get; set; }
        public DateTime? GuaranteeStartDate { get; set; }
        /// <summary>
        /// Reading IsAircraft throws NotSupportedException, because this type does not carry that
        /// information.
        /// </summary>
        public bool IsAircraft => throw new NotSupportedException();

        public IUniqueIdentifier Uid => _uid;

        public IDetail Parent { get; private set; }

        public Detail(DeliverCertificateData detailsCache, IUniqueIdentifier uid)
        {
            if (detailsCache == null) throw new ArgumentNullException(nameof(detailsCache));

            _detailsCache = detailsCache;
            _uid = uid;
        }

        private readonly DeliverCertificateData _detailsCache;
        private readonly IUniqueIdentifier _uid;

        public override string ToString()
        {
            return Name;
        }
    }
}
