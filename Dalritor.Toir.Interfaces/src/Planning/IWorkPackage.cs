using Dalritor.Core.Common;

namespace Dalritor.Toir.Interfaces.Planning
{
    /// <summary>
    /// Задание
    /// </summary>
    public interface IWorkPackage: IUniqueIdentifiable
    {
        /// <summary>
        /// Стандартное задание
        /// </summary>
        IStandardWorkPackage StandardWorkPackage { get; }
    }

}
