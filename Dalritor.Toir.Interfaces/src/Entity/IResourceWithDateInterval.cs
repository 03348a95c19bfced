using System;

namespace Dalritor.Toir.Interfaces.Entity
{
    /// <summary>
    /// Ресурс с указанием его срока действия
    /// </summary>
    public interface IResourceWithDateInterval
    {
        /// <summary>
        /// Resource together with the dates it holds for along one inheritance path.
        /// </summary>
        IResourceWithMethods Resource { get; }

        DateTime StartDate { get; }

        DateTime? FinishDate { get; }
    }
}
