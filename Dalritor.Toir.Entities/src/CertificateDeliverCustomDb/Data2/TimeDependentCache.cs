using System;
using System.Collections.Generic;

namespace Dalritor.Toir.Entities.CertificateDeliverCustomDb.Data2
{
    using Dalritor.Core.Common;
    using Dalritor.Toir.Interfaces.Entity;

    /// <summary>
    ///     Кэш данных формуляра с указанными состояниями на время создания справки.
    /// </summary>
    internal class TimeDependentCache
    {
        /// <summary>
        ///     Инициализирует новый экземпляр <see cref="TimeDependentCache"/>.
        /// </summary>
        /// <param name="stationaryCache">
        ///     Общие, данные, не зависящие от указанных дат состояний. 
        /// </param>
        /// <param name="structureDate">
        ///     Указанная дата состава объекта.
        /// </param>
        /// <param name="totalValuesDate">
        ///     Указанная дата общего значения счетчиков.
        /// </param>
        /// <param name="resourcesAndProcessesDate">
        ///     Указанная дата ресурсов и процессов.
        /// </param>
        public TimeDependentCache(
            StationaryCache stationaryCache,
            DateTime? structureDate,
            DateTime totalValuesDate,
            DateTime resourcesAndProcessesDate)
        {
            // Every lookup in the certificate data reaches the shared data through this reference,
            // so a null is rejected here rather than on first use.
            if (stationaryCache == null)
            {
                throw new ArgumentNullException(nameof(stationaryCache));
            }

            // The three dates are fixed for the life of the instance. The date-dependent
            // collections below are expected to describe the state at these dates.
            StationaryCache = stationaryCache;
            StructureDate = structureDate;
            TotalValuesDate = totalValuesDate;
            ResourcesAndProcessesDate = resourcesAndProcessesDate;
        }

        /// <summary>
        ///     Кеширует данные, которые не изменяются с деф. ведомости и состоянием сборки.
        /// </summary>
        public StationaryCache StationaryCache { get; private set; }
        
        #region Указанные состояния на время формирования справки
        /// <summary>
        ///     Дата состава.
        /// </summary>
        public DateTime? StructureDate { get; }

        /// <summary>
        ///     Дата общего значения счетчиков.
        /// </summary>
        public DateTime TotalValuesDate { get; }

        /// <summary>
        ///     Дата ресурсов и процессов.
        /// </summary>
        public DateTime ResourcesAndProcessesDate { get; }
        #endregion Указанные состояния на время формирования справки

        #region Данные, зависящие от времени
        /// <summary>
        ///     Ресурсы сборок-объектов, упорядоченные по (как минимум) <see cref="Deliver2Resource.Date"/>.
        /// </summary>
        public Dictionary<Guid, Deliver2Resource[]> Resources { get; set; }

        /// <summary>
        ///     Ресурсы деф. ведомостей, упорядоченные по (как минимум) <see cref="Deliver2Resource.Date"/>.
        /// </summary>
        public Dictionary<Guid, Deliver2Resource[]> StandardResources { get; set; }

        /// <summary>
        ///     Размещение каждой сборки.
        /// </summary>
        public Dictionary<Guid, DetailPlacement> DetailPlacements { get; set; }

        /// <summary>
        ///     Общее значение всех счетчиков для сборок.
        /// </summary>
        public Dictionary<Guid, List<ICounterTotalValue>> CounterTotalValues { get; set; }

        /// <summary>
        /// Movement records are held as a slice so the part up to a date can be split off from the
        /// rest without copying.
        /// </summary>
        public Slice<Deliver2MovementHistory> NextHistories { get; set; }

        /// <summary>
        /// Counter total records are held as a slice for the same reason, splitting at a date
        /// boundary without copying.
        /// </summary>
        public Slice<Deliver2CounterTotalValue> NextTotalValues { get; set; }
        #endregion Данные, зависящие от времени

        /// <summary>
        /// This is initialised here so it is never null, even before anything is added.
        /// </summary>
        public List<Deliver2CounterTotalValue> HistoricalTotalValues { get; } = new List<Deliver2CounterTotalValue>();
    }
}
