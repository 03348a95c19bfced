using System.Collections.Generic;

namespace Dalritor.Core.Common.Interfaces
{
    /// <summary>
    /// Provides methods for finding children of given object.
    /// </summary>
    public interface IChildrenObjectProvider
    {
        /// <summary>
        /// Determines whether the specified parent node has children.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        /// <returns>
        /// <c>true</c> if the specified parent node has children; otherwise, <c>false</c>.
        /// </returns>
        bool HasChildren(ITreeNode parentNode);

        /// <summary>
        /// Gets the children of given node.
        /// Children are application objects bound to the node.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        /// <returns>
        /// Collection of children.
        /// </returns>
        IEnumerable<object> GetChildren(ITreeNode parentNode);

        /// <summary>
        /// Gets the child nodes of the given node.
        /// Child node is node for visualization.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        /// <returns>
        /// Collection of child nodes.
        /// </returns>
        IEnumerable<ITreeNode> GetChildNodes(ITreeNode parentNode);
    }
}
