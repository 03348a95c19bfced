// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.TreeList.TreeListDataController. It draws nothing of its own;
// only the members that the parts call are here.

using System.Collections.Generic;
using System.Linq;
using DevExpress.Data;
using DevExpress.Data.TreeList;

namespace DevExpress.Xpf.Grid.TreeList
{
    /// <summary>
    /// The data controller of a tree list: the view sorts its nodes through <see cref="DoSortNodesCore"/>,
    /// so a controller that overrides it with nothing leaves the nodes in the order of the source.
    /// </summary>
    public class TreeListDataController
    {
        public TreeListDataController(TreeListDataProvider dataProvider)
        {
            DataProvider = dataProvider;
        }

        public TreeListDataProvider DataProvider { get; }

        internal void SortNodes()
        {
            DoSortNodesCore(null, true);
        }

        /// <summary>Sorts the child nodes of the node (the root nodes for null) by the control's sort, and theirs when recursive.</summary>
        protected virtual void DoSortNodesCore(TreeListNodeBase parentNode, bool recursive = true)
        {
            var view = DataProvider.View;
            var control = view.DataControl;

            if (control == null)
            {
                return;
            }

            var nodes = parentNode == null ? view.Nodes : ((TreeListNode)parentNode).Nodes;
            var sortInfo = control.ActualSortInfo;

            if (sortInfo.Count > 0 && nodes.Count > 1)
            {
                var sorted = nodes.ToList();
                sorted.Sort((x, y) => CompareNodes(x, y, sortInfo));

                for (var i = 0; i < sorted.Count; i++)
                {
                    var oldIndex = nodes.IndexOf(sorted[i]);

                    if (oldIndex != i)
                    {
                        nodes.Move(oldIndex, i);
                    }
                }
            }

            if (!recursive)
            {
                return;
            }

            foreach (var node in nodes.ToList())
            {
                DoSortNodesCore(node, true);
            }
        }

        private static int CompareNodes(TreeListNode x, TreeListNode y, IList<GridSortInfo> sortInfo)
        {
            foreach (var sort in sortInfo)
            {
                var value1 = DataControlBase.GetFieldValue(x.Content, sort.FieldName);
                var value2 = DataControlBase.GetFieldValue(y.Content, sort.FieldName);
                var result = value1 == null || value2 == null
                    ? (value1 == null ? (value2 == null ? 0 : -1) : 1)
                    : value1 is System.IComparable && value1.GetType() == value2.GetType()
                        ? ((System.IComparable)value1).CompareTo(value2)
                        : string.Compare(value1.ToString(), value2.ToString(), System.StringComparison.CurrentCulture);

                if (result != 0)
                {
                    return sort.SortOrder == System.ComponentModel.ListSortDirection.Descending ? -result : result;
                }
            }

            return 0;
        }
    }
}
