using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Toir.Entities.CertificateDeliverCustomDb.Data2
{
    using Dalritor.Core.Common;
    using Dalritor.Toir.Interfaces.DeliverCertificate;
    using Dalritor.Toir.Interfaces.Entity;
    using Dalritor.Toir.Interfaces.Manager;

    using static Dalritor.Core.Extensions.DictionaryExtension;

    /// <summary>
    ///     Представляет доступ к данным формуляра для одной грани справки.
    /// </summary>
    /// <seealso cref="IDeliverCertificateData" />
    public class DeliverCertificateData2 : IDeliverCertificateData
    {
        /// <summary>
        ///     Данные из базы для формуляра.
        /// </summary>
        private readonly TimeDependentCache _cache;

        /// <summary>
        ///     Дата выбранного состава.
        /// </summary>
        private readonly DateTime? _structureDate;

        /// <summary>
        ///     Дата выбранного общего значения счетчиков.
        /// </summary>
        private readonly DateTime _totalValuesDate;

        /// <summary>
        ///     Дата выборка ресурсов и ремонту.
        /// </summary>
        private readonly DateTime _resourcesAndProcessesDate;

        /// <summary>
        ///     Инициализирует новый экземпляр <see cref="DeliverCertificateData2"/>.
        /// </summary>
        /// <param name="cache">
        ///     Общее хранилище данных формуляра.
        /// </param>
        /// <param name="structureDate">
        ///     Дата выбранного состава.
        /// </param>
        /// <param name="totalValuesDate">
        ///     Дата выбранного общего значения счетчиков.
        /// </param>
        /// <param name="resourcesAndProcessesDate">
        ///     Дата выборка ресурсов и ремонту.
        /// </param>
        internal DeliverCertificateData2(TimeDependentCache cache, DateTime? structureDate, DateTime totalValuesDate, DateTime resourcesAndProcessesDate)
        {
            _cache = cache;
            _structureDate = structureDate;
            _totalValuesDate = totalValuesDate;
            _resourcesAndProcessesDate = resourcesAndProcessesDate;
        }
        
        /// <summary>
        ///     Получает крайний ремонт сборки-объекта на момент формирования справки.
        /// </summary>
        /// <remarks>
        ///     Технически: последний процесс из _cache.StationaryCache.Processes[detail],
        ///     у которого EffectiveFinishDate не позже даты выборки ресурсов и ремонтов.
        /// </remarks>
        /// <param name="detail">
        ///     Сборка-объект.
        /// </param>
        /// <returns>
        ///     Крайний ремонт сборки-объекта на момент формирования справки.
        /// </returns>
        public IProcess GetLatestRepairBeforeDateForDetail(IDetail detail)
        {
            // The lookup is keyed by the IDetail instance itself, so a hit depends on that type's
            // equality. A missing key yields null, which is handled below.
            var toReturn =
                _cache.StationaryCache.Processes.MaybeGet(detail, (Deliver2Process[])null);

            if (toReturn == null)
            {
                return null;
            }

            // This takes the last match in array order. It is the latest repair only if each array
            // is ordered by EffectiveFinishDate. A process finishing exactly on the date counts.
            // When none qualifies, the result is null.
            return toReturn.LastOrDefault(process => process.EffectiveFinishDate <= _resourcesAndProcessesDate);
        }

        /// <summary>
        ///     Получает ресурсы, относящиеся к сборке-объекту.
        /// </summary>
        /// <param name="detail">
        ///     Сборка-объект.
        /// </param>
        /// <returns>
        ///     Ресурсы сборки-объекта.
        /// </returns>
        public IEnumerable<IResource> GetResourcesForDetail(IDetail detail)
        {
            // A missing key yields a fresh empty array, so callers never get null. These resources
            // come from the date-dependent cache and are not filtered again here.
            var toReturn = _cache.Resources.MaybeGet(detail.Uid.GetGuid(), () => new Deliver2Resource[0]);

            return toReturn;
        }

        /// <summary>
        ///     Получает ресурсы, относящиеся к деф. ведомости указанной сборки-объекта.
        /// </summary>
        /// <param name="standardDetail">
        ///     Дефектная ведомость.
        /// </param>
        /// <returns>
        ///     Ресурсы, относящиеся к деф. ведомости указанной сборки-объекта.
        /// </returns>
        public IEnumerable<IResource> GetResourcesForStandardDetail(IStandardDetail standardDetail)
        {
            // The key is the GUID of the defect list's Uid, matching how StandardResources is
            // filled. A miss gives an empty array.
            return _cache.StandardResources.MaybeGet(standardDetail.Uid.GetGuid(), () => new Deliver2Resource[0]);
        }

        /// <summary>
        ///     Обнаруживает общую наработку сборки-объекта.
        /// </summary>
        /// <param name="detail">
        ///     Сборка-объект.
        /// </param>
        /// <returns>
        ///     Общее значение всех <see cref="ICounter"/> для сборки-объекта.
        /// </returns>
        public IEnumerable<ICounterTotalValue> GetTotalValuesForDetail(IDetail detail)
        {
            // A miss creates a new empty list on each call, so anything a caller adds to it never
            // reaches the cache.
            return _cache.CounterTotalValues.MaybeGet(detail.Uid.GetGuid(), () => new List<ICounterTotalValue>());
        }

        /// <summary>
        ///     Получает счетчики, относящиеся к детали-образцу.
        /// </summary>
        /// <param name="standardDetail">
        ///     Деталь-образец.
        /// </param>
        /// <returns>
        ///     Счетчики, относящиеся к детали-образцу.
        /// </returns>
        public IEnumerable<ICounter> GetCountersForStandardDetail(IStandardDetail standardDetail)
        {
            // The lookup is keyed by the IStandardDetail instance rather than its Uid, so the
            // caller must pass an object that compares equal to the cached key.
            return _cache.StationaryCache.CountersByStandardDetail.MaybeGet(standardDetail, () => new Deliver2Counter[0]);
        }
    }
}
