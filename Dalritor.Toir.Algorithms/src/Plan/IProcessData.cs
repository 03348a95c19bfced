using System;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Interfaces.Planning;

namespace Dalritor.Toir.Algorithms.Plan
{
    /// <summary>
    /// A concrete piece of planned work on one object.
    /// </summary>
    public interface IProcessData
    {
        /// <summary>
        /// Объект ТОиР, к которому привязана эта работа
        /// </summary>
        IDetail ToiRObject { get; set; }

        /// <summary>
        /// Фактическая дата начала работы процесса для расчетов по старту
        /// </summary>
        DateTime? EffectiveStartDate { get; }

        /// <summary>
        /// Класс счётчика наработки, определяющий параметры работы
        /// </summary>
        ICounterClass CounterClass { get; set; }

        /// <summary>
        /// Наработка, при которой необходимо выполнить работу
        /// </summary>
        IValue PlanDischarge { get; set; }

        /// <summary>
        /// Родительский процесс
        /// </summary>
        IProcessData ParentProcess { get; set; }

        /// <summary>
        /// Стандартный процесс
        /// </summary>
        IStandardProcessData StandardProcess { get; set; }

        /// <summary>
        /// Правило планирования
        /// </summary>
        IPlanningStrategy Strategy { get; set; }

        /// <summary>
        /// Подразделение где выполняется процесс
        /// </summary>
        IStation Location { get; set; }

        /// <summary>
        /// Плановая дата начала
        /// </summary>
        DateTime? PlanStartDate { get; set; }

        /// <summary>
        /// Плановая дата окончания
        /// </summary>
        DateTime? PlanFinishDate { get; set; }
    }
}
