using System;
using System.Collections.Generic;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.LongOperation;

namespace Dalritor.Toir.Algorithms.Plan
{
    /// <summary>
    /// Выполняет поиск и создание планируемых работ
    /// </summary>
    public interface IPlanManager
    {
        /// <summary>
        /// Создаёт новый план на заданный временной промежуток
        /// </summary>
        /// <param name="startDateTime">Стартовая дата</param>
        /// <param name="endDateTime">Конечная дата</param>
        /// <param name="planningType">Рассчитываемая дата</param>
        /// <param name="filterExpression">Фильтр</param>
        /// <param name="createPlanForChildObjects">Заданный тип процесса должен выполняться с вложенными объектами</param>
        void CreatePlan(DateTime startDateTime, DateTime endDateTime, EntityType planningType, Expression filterExpression, bool createPlanForChildObjects, ILongOperationStatusUpdate update);

        /// <summary>
        /// Получает правило упаковки работ
        /// </summary>
        IPlanningStrategy GetPacketingRule();

        /// <summary>
        /// Получает планирумые объекты для заданных идентификаторов
        /// </summary>
        /// <param name="uidList">Список идентификаторов для которых нужно выполнить планирование</param>
        /// <param name="parametersStartDateTime">Стартовая дата</param>
        /// <returns>Список планируемых объектов</returns>
        IEnumerable<IPlanningObject> GetPlanningObjectsWithActualDataOnly(IEnumerable<IUniqueIdentifier> uidList,
            DateTime parametersStartDateTime);

        /// <summary>
        /// Получает список информации о следующих процессах для заданного объекта
        /// </summary>
        IEnumerable<ISingleProcessInformation> GetProcessesInformationForObject(IPlanningObject planningObject);

        /// <summary>
        /// Создаёт новый контекст планирования
        /// </summary>
        IPlanDischargeContext GetPlanDischargeContext(IPlanningObject planningObject, List<ISingleProcessInformation> currentProcesses, DateTime startDateTime, DateTime endDateTime);
    }
}
