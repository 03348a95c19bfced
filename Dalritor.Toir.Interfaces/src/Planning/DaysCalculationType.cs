namespace Dalritor.Toir.Interfaces.Planning
{
    /// <summary>
    /// Tells whether a process duration counts every day or only work days.
    /// </summary>
    public enum DaysCalculationType
    {
        /// <summary>
        /// Календарные дни
        /// </summary>
        CalendarDays = 0,
        /// <summary>
        /// Рабочие дни
        /// </summary>
        WorkDays = 1
    }

}
