using System.Collections.Generic;
using System.Linq;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Algorithms.Plan
{
    /// <summary>
    /// An object tree together with its planning rules and actual usage.
    /// </summary>
    public interface IPlanningObject : IToirStructure
    {
        /// <summary>
        /// Дерево объектов ТОиР с правилами планирования
        /// </summary>
        Dictionary<IDetail, IEnumerable<IGrouping<RulePriorityAndCompatibility, IPlanningStrategy>>> Rules { get; set; }

        /// <summary>
        /// Фактические данные
        /// </summary>
        Dictionary<IDetail, IEnumerable<ICalculatedCounterTotalValue>> ActualData { get; set; }

        /// <summary>
        /// Список всех объектов ТОиР в дереве
        /// </summary>
        List<IDetail> AllDetails { get; set; }
    }
}
