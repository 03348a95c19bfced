using System;
using System.Collections.Generic;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Interfaces.Planning;
using NLog;

namespace Dalritor.Toir.Algorithms.Plan
{
    /// <summary>
    /// Bit flags, so one value can combine several kinds of work, for example Maintenance | Repair
    /// = 6.
    /// </summary>
    [Flags]
    public enum RulePriorityAndCompatibility
    {
        /// <summary>
        /// Zero means no flag is set, so a HasFlag check against None always succeeds.
        /// </summary>
        None = 0,
        OneTime = 1,
        Maintenance = 2,
        Repair = 4,
        Utilization = 8,
        Prolongation = 16
    }

    /// <summary>
    /// Правило планирования
    /// </summary>
    public interface IPlanningStrategy
    {
        /// <summary>
        /// Приоритет и совместимость правила
        /// </summary>
        RulePriorityAndCompatibility Prioritet { get; }

        /// <summary>
        /// Стандартный процесс
        /// </summary>
        IStandardProcessData StandardProcess { get; set; }

        /// <summary>
        /// Метод ищет следующий по времени тип регламентных работ
        /// </summary>
        /// <param name="previosProcessDate">Дата предыдущего процесса</param>
        /// <param name="planDischargeContext">Точки отсчёта для вычисления наработки</param>
        /// <param name="detail">Объект ТОиР</param>
        /// <param name="endDate">Конечная дата</param>
        /// <param name="resourceContext">Контекст ресурсов</param>
        /// <returns>Процесс</returns>
        ISingleProcessInformation GetNextPlanProcessInformation(
            DateTime previosProcessDate, 
            IPlanDischargeContext planDischargeContext, 
            IDetail detail,
            DateTime endDate, 
            IResourceManagerContext resourceContext,
            ILogger logger);

        /// <summary>
        /// Метод определяет порядок дествия правила для данного объекта
        /// </summary>
        int GetRuleOrder();

        /// <summary>
        /// Создаём процесс
        /// </summary>
        IProcessData CreateProcess(
            IDetail detail,
            IValue planDischarge,
            IProcessData mainProcess,
            ICounterClass counterClass,
            DateTime startDate,
            IPlanningObject planningObject,
            DischargeInfo dischargeInfo, 
            IResourceManagerContext resourceManager, 
            IPlanDischargeContext dischargeContext,
            ILogger logger);

        /// <summary>
        /// Получает станцию где выполняется процесс
        /// </summary>
        IStation GetProcessExecutionStation(IDetail detail, IPlanDischargeContext dischargeContext, DateTime onDate);

        /// <summary>
        /// Метод проверки что данный процесс соответствует условиям правила
        /// </summary>
        ISingleProcessInformation Matches(ISingleProcessInformation process, IEnumerable<ISingleProcessInformation> existingProcesses, IResourceManagerContext resourceContext);

        /// <summary>
        /// Изменение накруток до даты процесса вложенной информацией процесса
        /// </summary>
        bool ModifyDischarge(CounterClassDischargeInfo dischargeInfo, ISingleProcessInformation planProcess);

        /// <summary>
        /// Внесение назначенных ресурсов вложенной информацией процесса
        /// </summary>
        void ModifyResources(IResourceManagerContext manager, ISingleProcessInformation planProcess);
    }
}
