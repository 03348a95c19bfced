using System;

namespace Dalritor.Toir.Interfaces.Planning
{
    /// <summary>
    /// Объект выходной день
    /// </summary>
    public interface IHoliday
    {
        /// <summary>
        /// День, являющийся выходным
        /// </summary>
        DateTime Date { get; }
    }
}
