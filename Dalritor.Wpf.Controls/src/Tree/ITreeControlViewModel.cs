using System.Collections.Generic;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.DataTree.TreeLoaders.CatalogTreeLoader;

namespace Dalritor.Wpf.Controls.Tree
{
    /// <summary>
    /// Owner of a catalog tree: holds its root nodes and the selected node, and loads sub-nodes.
    /// </summary>
    public interface ITreeControlViewModel
    {
        ObservableList<TreeNodeViewModel> RootNodes { get; }

        TreeNodeViewModel CurrentNode { get; set; }

        /// <summary>
        /// Reloads the root nodes.
        /// </summary>
        void RefreshNodes();

        IEnumerable<ICatalogTreeNode> GetSubNodes(TreeNodeViewModel node);
    }
}
