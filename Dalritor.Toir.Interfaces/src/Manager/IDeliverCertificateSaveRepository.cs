using System;
using System.Collections.Generic;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Interfaces.Manager
{
    /// <summary>
    /// Сохранение, вытаскивание историй ресурсов
    /// </summary>
    public interface IDeliverCertificateSaveRepository
    {
        /// <summary>
        /// Удалить все созданные данные для формуляра (при его проведении с другой датой)
        /// </summary>
        void DeleteHistoricalDataForCertificate(IWorkCertificate certificate);

        /// <summary>
        /// Сохранить наработки максимальной датой
        /// </summary>
        void SaveActualDischarges(IEnumerable<ICalculatedCounterTotalValue> actualValues);

        /// <summary>
        /// Сохранить нарботки, меньшей даты
        /// </summary>
        void SaveHistoricalDischarges(IFlight flight, IEnumerable<ICalculatedCounterTotalValue> historicalValues);

        /// <summary>
        /// Очистить историю датой flight.DateTime
        /// </summary>
        void ClearHistoricalDischarges(DateTime? dateFrom);

        /// <summary>
        /// Очистить актуальную историю
        /// </summary>
        void ClearActualDischarges();

        /// <summary>
        /// Актуализация истории
        /// </summary>
        void UpdateActualDischarges();
    }
}
