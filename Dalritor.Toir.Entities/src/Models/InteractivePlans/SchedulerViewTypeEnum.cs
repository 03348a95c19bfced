using Dalritor.Core.Common.Attributes;
using Dalritor.Toir.Entities.Properties;

namespace Dalritor.Toir.Entities.Models.InteractivePlans
{
    /// <summary>
    /// Тип вида планировщика.
    /// </summary>
    public enum SchedulerViewTypeEnum
    {
        /// <summary>
        /// Рабочая неделя.
        /// </summary>
        [LocalizedDescription(typeof(Resources), nameof(Resources.SchedulerViewTypeEnum_WorkWeek))]
        WorkWeek = 0,

        /// <summary>
        /// Неделя.
        /// </summary>
        [LocalizedDescription(typeof(Resources), nameof(Resources.SchedulerViewTypeEnum_FullWeek))]
        FullWeek,

        /// <summary>
        /// Месяц.
        /// </summary>
        [LocalizedDescription(typeof(Resources), nameof(Resources.SchedulerViewTypeEnum_Month))]
        Month,

        /// <summary>
        /// Таймлайн.
        /// </summary>
        [LocalizedDescription(typeof(Resources), nameof(Resources.SchedulerViewTypeEnum_Timeline))]
        Timeline
    }
}
