using System.ComponentModel;
using Dalritor.Core.Common.Attributes;
using Dalritor.Toir.Entities.Properties;

namespace Dalritor.Toir.Entities.Models.InteractivePlans
{
    /// <summary>
    /// Статус даты старта.
    /// </summary>
    [System.Flags]
    public enum StartDateStatusEnum
    {
        /// <summary>
        /// Просрочен.
        /// </summary>
        [LocalizedDescription(typeof(Resources), nameof(Resources.StartDateStatusEnum_Violated))]
        Violated = 1,

        /// <summary>
        /// Не просрочен.
        /// </summary>
        [LocalizedDescription(typeof(Resources), nameof(Resources.StartDateStatusEnum_NotViolated))]
        NotViolated = 2,

        /// <summary>
        /// Все.
        /// </summary>
        [Browsable(false)]
        All = Violated + NotViolated
    }
}
