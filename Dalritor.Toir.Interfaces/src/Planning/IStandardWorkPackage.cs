using Dalritor.Core.Common;

namespace Dalritor.Toir.Interfaces.Planning
{
    /// <summary>
    /// Template for a work package inside a standard process.
    /// </summary>
    public interface IStandardWorkPackage: IUniqueIdentifiable
    {
        /// <summary>
        /// Process this package belongs to.
        /// </summary>
        IStandardProcess StandardProcess { get; }

        /// <summary>
        /// Смещение в календарных днях с начала внедрения
        /// </summary>
        int OffsetFromProcessStart { get; }

        /// <summary>
        /// Продолжительность в днях
        /// </summary>
        int DurationInDays { get; }
    }

}
