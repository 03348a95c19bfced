using Dalritor.Core.Common.Interfaces.GenericObjectLink;
using System.Collections.Generic;

namespace Dalritor.Core.Common.Interfaces
{
    /// <summary>
    /// Интерфейс элемента дерева
    /// </summary>
    public interface ITreeNode : IObjectLink<object>
    {
        /// <summary>
        /// Непосредственный родитель
        /// </summary>
        ITreeNode ParentNode { get; }
        /// <summary>
        /// Непосредственные дети
        /// </summary>
        IEnumerable<ITreeNode> Children { get; }
        /// <summary>
        /// Признак наличия детей
        /// </summary>
        bool HasChildren { get; }
    }
}
