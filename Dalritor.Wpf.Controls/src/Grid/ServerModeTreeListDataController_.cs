/*
 * Gives a tree list view a data provider whose controller skips node sorting, leaving nodes in the
 * order the source supplies. ServerModeTreeListView creates that provider, and the provider
 * creates the controller.
 */
using DevExpress.Data.TreeList;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;

namespace Dalritor.Wpf.Controls.Grid
{
    public class ServerModeTreeListDataController : TreeListDataController
    {
        public ServerModeTreeListDataController(TreeListDataProvider dataProvider) : base(dataProvider)
        {
        }

        protected override void DoSortNodesCore(TreeListNodeBase parentNode, bool recursive = true)
        {
        }

    }
    public class ServerModeTreeListDataProvider : TreeListDataProvider
    {
        public ServerModeTreeListDataProvider(TreeListView view) : base(view)
        {
        }

        protected override TreeListDataController CreateDataController()
        {
            return new ServerModeTreeListDataController(this);
        }
    }

    public class ServerModeTreeListView : TreeListView
    {
        protected override TreeListDataProvider CreateDataProvider()
        {
            return new ServerModeTreeListDataProvider(this);
        }

        /// <summary>
        /// Exposes the view's protected DataProviderBase to other code in this assembly and to
        /// subclasses.
        /// </summary>
        protected internal DevExpress.Xpf.Data.DataProviderBase GetDataProviderBase()
        {
            return DataProviderBase;
        }
    }



}
