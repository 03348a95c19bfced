/*
 * Each load returns a pair: the lookup data together with the root of the placement tree, or every
 * actual root.
 */
using System;
using System.Collections.Generic;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Interfaces.Manager
{
    /// <summary>
    /// Получение, загрузка данных для вычисления наработки и ресурса
    /// </summary>
    public interface IDeliverCertificateLoadRepository
    {
        Tuple<IDeliverCertificateData, IDetailPlacement> GetStructureAtDate(IDetail detail, DateTime date);

        Tuple<IDeliverCertificateData, IEnumerable<IDetailPlacement>> GetAllStructuresActual(DateTime dateTimeHint);

        /// <summary>
        /// The structure and the totals can be taken at different dates; in the next method,
        /// structure with totals and resources with processes are likewise dated separately.
        /// </summary>
        Tuple<IDeliverCertificateData, IDetailPlacement> GetStructureAtDateWithActualResourcesAndTotals(
            IDetail detail, DateTime structureDate, DateTime totalValuesDate);

        Tuple<IDeliverCertificateData, IDetailPlacement> GetStructureAtDateWithActualResources(
            IDetail detail, DateTime structureAndTotalValuesDate, DateTime resourceAndProcessDate);

        IEnumerable<string> Warnings { get; }

        void ClearWarnings();
    }
}
