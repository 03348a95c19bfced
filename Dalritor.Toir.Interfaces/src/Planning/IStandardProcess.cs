using System;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.StandardEntities;

namespace Dalritor.Toir.Interfaces.Planning
{
    /// <remarks>
    /// Используется для создания нового плана, появляется только в случае, если раньше он отсутствовал.
    /// </remarks>    
    public interface IStandardProcess: IUniqueIdentifiable
    {
        /// <summary>
        /// Способ расчёта продолжительности стандартного процесса календарные дни / рабочие дни
        /// </summary>
        DaysCalculationType DurationType { get; }

        /// <summary>
        /// Продолжительность стандартного процесса в календарных или рабочих днях
        /// </summary>
        IDuration Duration { get; }

        /// <summary>
        /// Действует с
        /// </summary>
        DateTime? ActualFrom { get; }

        /// <summary>
        /// Действует по
        /// </summary>
        DateTime? ActualTo { get; }
    }

}
