/*
 * Represents a standard detail type within a DeliverCertificateData store. Of its members, only
 * equality and the lookup of its own counters are served; the other queries throw
 * NotSupportedException. Counters come from the store's CountersForStandardDetail grouping, keyed
 * by this instance.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.Common;
using Dalritor.Core.Extensions;
using Dalritor.Toir.Entities.CertificateDeliverCustomDb;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.Lite
{
    public class StandardDetail : IStandardDetail
    {
        public string Name { get; set; }

        public IUniqueIdentifier Uid => _uid;

        internal StandardDetail(DeliverCertificateData detailsCache, IUniqueIdentifier uid)
        {
            if (detailsCache == null) throw new ArgumentNullException(nameof(detailsCache));

            _detailsCache = detailsCache;
            _uid = uid;
        }

        private readonly DeliverCertificateData _detailsCache;
        private readonly IUniqueIdentifier _uid;

        /// <summary>
        /// Equality compares uids only, so any IStandardDetail with the same uid matches, whatever
        /// its concrete type.
        /// </summary>
        public bool Equals(IStandardDetail other)
        {
            if (other == null) return false;
            return Uid.Equals(other.Uid);
        }

        public IEnumerable<IResource> GetResourcesForDetail()
        {
            throw new NotSupportedException();
        }

        public IEnumerable<IResourcesForInheritancePath<IStandardDetail>> GetResourcesInherited(bool filterByDetailCounters)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only includeParentCounters = false is accepted; true throws before any lookup. The
        /// result holds only the counters filed directly under this standard detail in the store.
        /// </summary>
        public IEnumerable<ICounter> GetCounters(bool includeParentCounters = false)
        {
            if (includeParentCounters) throw new NotSupportedException("includeParentCounters=true не реализовано");
            return _detailsCache.CountersForStandardDetail.MultiGet<IStandardDetail, Counter>(this);
        }

        public IEnumerable<IStandardDetailWithPlacement> GetAllSubDetails()
        {
            throw new NotSupportedException();
        }
    }
}
