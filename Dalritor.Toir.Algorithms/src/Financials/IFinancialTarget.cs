using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Algorithms.Financials
{
    /// <summary>
    /// An object tree whose finances are calculated for one target object.
    /// </summary>
    public interface IFinancialTarget : Dalritor.Toir.Algorithms.Plan.IToirStructure
    {
        /// <summary>
        /// Объект, для которого рассчитываются или уже рассчитаны финансы
        /// </summary>
        IDetail Target { get; set; }

        /// <summary>
        /// Признак воздушного судна
        /// </summary>
        bool IsAircraft { get;  }
    }
}
