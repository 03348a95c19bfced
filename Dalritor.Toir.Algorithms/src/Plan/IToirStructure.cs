using System.Collections.Generic;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Algorithms.Plan
{
    /// <summary>
    /// An object tree with its list of objects and its root.
    /// </summary>
    public interface IToirStructure
    {
        /// <summary>
        /// Список объектов ТОиР в дереве
        /// </summary>
        List<IDetail> Details { get; }

        /// <summary>
        /// Корневой объект ТОиР
        /// </summary>
        IDetail Root { get; }
    }
}
