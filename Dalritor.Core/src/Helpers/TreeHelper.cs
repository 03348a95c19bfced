using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.Helpers
{
    /// <summary>
    /// Операции над деревом, заданным корнем и функцией получения дочерних узлов.
    /// </summary>
    public static class TreeHelper
    {
        /// <summary>
        /// Returns the root and all its descendants, depth first, each node before its children.
        /// A null child list counts as no children.
        /// </summary>
        public static List<T> FlattenTree<T>(this T root, Func<T, IEnumerable<T>> getChildren)
        {
            var result = new List<T>();
            var stack = new Stack<T>();
            stack.Push(root);
            while (stack.Count > 0)
            {
                var node = stack.Pop();
                result.Add(node);
                var children = getChildren(node);
                if (children == null)
                    continue;
                foreach (var child in children.Reverse())
                {
                    stack.Push(child);
                }
            }

            return result;
        }

        /// <summary>
        /// Copies the tree: each node is built by createNode from the source node and the list of its
        /// already copied children.
        /// </summary>
        public static T Clone<T>(this T root, Func<T, IEnumerable<T>> getChildren, Func<T, List<T>, T> createNode)
        {
            var children = getChildren(root) ?? Enumerable.Empty<T>();
            return createNode(root, children.Select(child => child.Clone(getChildren, createNode)).ToList());
        }
    }
}
