using System;
using Dalritor.Core.Common;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Interfaces.Planning
{
    /// <summary>
    /// Запись графика, представленная в «точках» графика планирования воздушного судна (смены базирования и простои ВС)
    /// </summary>
    public interface IAircraftEvent : IUniqueIdentifiable
    {      
        /// <summary>
        /// Отображаемая дата начала работ
        /// </summary>
        DateTime StartDate { get; }
        
        /// <summary>
        /// Планируемая дата начала
        /// </summary>
        DateTime PlannedStartDate { get; }

        /// <summary>
        /// Фактическая дата начала
        /// </summary>
        DateTime RealStartDate { get; }
        
        /// <summary>
        /// Отображаемая дата окончания работ
        /// </summary>
        DateTime FinishDate { get; }

        /// <summary>
        /// Планируемая дата окончания работ
        /// </summary>
        DateTime PlannedFinishDate { get; }

        /// <summary>
        /// Фактическая дата окончания работ
        /// </summary>        
        DateTime RealFinishDate { get; }

        /// <summary>
        /// Whether the event is planned rather than actual.
        /// </summary>
        bool IsPlanned { get; }

        /// <summary>
        /// Aircraft or detail the event belongs to.
        /// </summary>
        IDetail Detail { get; }
    }
}
