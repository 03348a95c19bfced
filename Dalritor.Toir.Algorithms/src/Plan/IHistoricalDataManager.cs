using System;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Algorithms.Plan
{
    /// <summary>
    /// Интерфейс для получения данных о наработке
    /// </summary>
    public interface IHistoricalDataManager
    {
        /// <summary>
        /// Вычисляет наработку для объекта детали между датами
        /// </summary>
        /// <param name="startDate">Дата начала интервала</param>
        /// <param name="endDate">Дата окончания интервала</param>
        /// <param name="counterClass">Класс счётчика</param>
        /// <param name="detail">Объект детали</param>
        /// <returns>Наработка</returns>
        IValue GetDischargeValue(DateTime startDate, DateTime endDate, 
            ICounterClass counterClass, IDetail detail);

        /// <summary>
        /// Наработка за гарантию
        /// </summary>
        IValue GetGuaranteeDischargeValue(DateTime date,
            ICounterClass counterClass, IDetail detail, out DateTime dischargeEndDate);

        /// <summary>
        /// Наработка после последнего ремонта
        /// </summary>
        IValue GetAfterLastRepairDischargeValue(DateTime date,
            ICounterClass counterClass, IDetail detail, out DateTime dischargeEndDate);

        /// <summary>
        /// Наработка с начала эксплуатации
        /// </summary>
        IValue GetFromStartDischargeValue(DateTime date,
            ICounterClass counterClass, IDetail detail, out DateTime dischargeEndDate);

        /// <summary>
        /// Остаток ресурса на дату
        /// </summary>
        IValue GetGuaranteeRemainValue(DateTime date,
            ICounterClass counterClass, IDetail detail, out DateTime dischargeEndDate);

        /// <summary>
        /// Остаток межремонтного ресурса на дату
        /// </summary>
        IValue GetAfterLastRepairRemainValue(DateTime date,
            ICounterClass counterClass, IDetail detail, out DateTime dischargeEndDate);

        /// <summary>
        /// Остаток полного ресурса
        /// </summary>
        IValue GetFromStartRemainValue(DateTime date,
            ICounterClass counterClass, IDetail detail, out DateTime dischargeEndDate);

        /// <summary>
        /// Остаток до первого ремонта
        /// </summary>
        IValue GetBeforeFirstRepairResource(DateTime date,
            ICounterClass counterClass, IDetail detail, out DateTime resourceEndDate);

        /// <summary>
        /// Остаток межремонтного ресурса между капитальными ремонтами
        /// </summary>
        IValue GetBetweenRepairsResource(DateTime date,
            ICounterClass counterClass, IDetail detail, out DateTime resourceEndDate);

        /// <summary>
        /// Назначенный ресурс
        /// </summary>
        IValue GetAssignedResource(DateTime date,
            ICounterClass counterClass, IDetail detail, out DateTime resourceEndDate);

        /// <summary>
        /// Вычисляет остаток гарантии для объекта детали
        /// </summary>
        /// <param name="date">Дата, на которую необходимо получить остаток</param>
        /// <param name="counterClass">Класс счётчика</param>
        /// <param name="detail">Объект детали</param>
        /// <param name="resourceEndDate">Дата окончания действия значения ресурса</param>
        /// <returns>Наработка</returns>
        IValue GetGuaranteeResource(DateTime date, ICounterClass counterClass, IDetail detail, out DateTime resourceEndDate);

        /// <summary>
        /// Получает счётчик с фильтром по объекту ресурса
        /// </summary>
        /// <param name="detail">Объект</param>
        /// <param name="filter">Фильтр по доп.условию</param>
        ICounterClass GetCounter(IDetail detail, Predicate<ICounterClass> filter);
    }
}
