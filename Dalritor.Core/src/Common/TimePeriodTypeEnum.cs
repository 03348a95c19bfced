namespace Dalritor.Core.Common
{
    /// <summary>
    /// Enumerates types of time period.
    /// </summary>
    public enum TimePeriodTypeEnum
    {
        /// <summary>
        /// Month
        /// </summary>
        Month = 0,

        /// <summary>
        /// Quarter
        /// </summary>
        Quarter = 1,

        /// <summary>
        /// Half year
        /// </summary>
        HalfYear = 2,

        /// <summary>
        /// Year
        /// </summary>
        Year = 3,

        /// <summary>
        /// All
        /// </summary>
        All = 4,
    }
}
