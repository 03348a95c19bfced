using System;
using Dalritor.Core.Common;

namespace Dalritor.Toir.Interfaces.Entity
{
    /// <summary>
    /// Счётчик
    /// </summary>
    public interface ICounter: IUniqueIdentifiable, IEquatable<ICounter>
    {
        /// <summary>
        /// Класс счётчика наработки
        /// </summary>
        ICounterClass CounterClass { get; }

        /// <summary>
        /// Учитывать ли показания в СНЭ (совокупный ресурс)
        /// </summary>
        bool CountSne { get; }

        /// <summary>
        /// Учитывать ли показания в ППР (потребность в ремонте)
        /// </summary>
        bool CountPpr { get; }

        /// <summary>
        /// (Звонок 6 ноября 2017) Вопрос: Какие счётчики учитываются в гарантии (т.е. какие параметры можно назначать по гарантии): Все или только из нормативной части РЛЭ? 
        /// (Из формуляра - 
        /// Эксплуатировалась с начала эксплуатации ___________ налетала гарантийную наработку.
        /// Ответ: Из НТД)
        /// </summary>
        bool CountGuarantee { get; }

        /// <summary>
        /// Узел ТЗ, к которому относятся счётчики
        /// </summary>
        IStandardDetail StandardDetail { get; }

        /// <summary>
        /// Классификация принадлежности
        /// </summary>
        CounterInheritance Inheritance { get; }

        /// <summary>
        /// Название счётчика
        /// </summary>
        string Name { get; }

    }
}
