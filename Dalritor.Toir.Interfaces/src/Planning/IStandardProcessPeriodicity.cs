using Dalritor.Core.Common;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Interfaces.Planning
{
    /// <remarks>
    /// Используется для создания новых процессов или при добавлении новых изделий в процесс,
    /// появляется только в случае, если раньше он отсутствовал.
    /// </remarks>
    public interface IStandardProcessPeriodicity: IUniqueIdentifiable
    {
        /// <summary>
        /// Process this periodicity schedules.
        /// </summary>
        IStandardProcess StandardProcess { get; }

        /// <summary>
        /// Тип счётчика наработки
        /// </summary>
        ICounterClass CounterClass { get; }
        
        /// <summary>
        /// Standard detail whose usage drives the period.
        /// </summary>
        IStandardDetail StandardDetail { get; }

        /// <summary>
        /// Периодичность в единицах счётчика наработки
        /// </summary>
        IValue Period { get; }

        /// <summary>
        /// Периодичность выполнения работы - через ресурс/наработку изделия
        /// </summary>
        bool UseResourcesAsPeriod { get; }

        /// <summary>
        /// Повторяемость выполнения проверки
        /// </summary>
        bool Repeatable { get; }

        /// <summary>
        /// Тип сдвига для случая, когда процесс недопустимо запланировать в прошлое
        /// </summary>
        ProcessShiftType ShiftType { get; }

        /// <summary>
        /// Shift in days, used when ShiftType is Days.
        /// </summary>
        decimal ShiftDays { get; }

        /// <summary>
        /// Shift in counter units, used when ShiftType is CounterUnits.
        /// </summary>
        IValue Shift { get; }
    }

}
