// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.TreeList.TreeListDataProvider. It draws nothing of its own;
// only the members that the parts call are here.

using DevExpress.Xpf.Data;

namespace DevExpress.Xpf.Grid.TreeList
{
    /// <summary>The data provider of a tree list view; its data controller is made once, by <see cref="CreateDataController"/>.</summary>
    public class TreeListDataProvider : DataProviderBase
    {
        private TreeListDataController _dataController;

        public TreeListDataProvider(TreeListView view)
        {
            View = view;
        }

        public TreeListView View { get; }

        public TreeListDataController DataController
        {
            get { return _dataController ?? (_dataController = CreateDataController()); }
        }

        protected virtual TreeListDataController CreateDataController()
        {
            return new TreeListDataController(this);
        }
    }
}
