using System;
using System.Collections.Generic;
using Dalritor.Core.Common;

namespace Dalritor.Toir.Interfaces.Entity
{
    /// <summary>
    /// Стандартное, шаблонное значение формуляра с полями
    /// </summary>
    public interface IStandardWorkCertificate : IUniqueIdentifiable
    {
        /// <summary>
        /// Standard details this certificate template can target.
        /// </summary>
        IEnumerable<IStandardDetail> PossibleTargets { get; }

        DateTime DateTime { get; }
    }
}
