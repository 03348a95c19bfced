/*
 * Read-only lookups over loaded data for computing totals and resources: the latest repair process
 * of a detail, resources by detail or by standard detail, stored totals of a detail, and counters
 * of a standard detail.
 */
using System.Collections.Generic;
using Dalritor.Toir.Interfaces.DeliverCertificate;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Interfaces.Manager
{
    /// <summary>
    /// Данные, необходимые для вычисления наработки и ресурса
    /// </summary>
    public interface IDeliverCertificateData
    {
        IProcess GetLatestRepairBeforeDateForDetail(IDetail detail);

        IEnumerable<IResource> GetResourcesForDetail(IDetail detail);

        IEnumerable<IResource> GetResourcesForStandardDetail(IStandardDetail standardDetail);

        IEnumerable<ICounterTotalValue> GetTotalValuesForDetail(IDetail detail);

        IEnumerable<ICounter> GetCountersForStandardDetail(IStandardDetail standardDetail);
    }
}
