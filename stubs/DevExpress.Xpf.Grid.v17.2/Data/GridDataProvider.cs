// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Data.GridDataProvider. It draws nothing of its own;
// only the members that the parts call are here.

using System;

namespace DevExpress.Xpf.Data
{
    /// <summary>The data provider of a grid; its data controller is made once, by <see cref="CreateDataController"/>.</summary>
    public class GridDataProvider : DataProviderBase
    {
        /// <summary>The owner used when none is known yet.</summary>
        protected static readonly IDataProviderOwner NullOwner = new NullDataProviderOwner();

        private BaseGridController _dataController;

        public GridDataProvider(IDataProviderOwner owner)
        {
            Owner = owner;
        }

        protected IDataProviderOwner Owner { get; }

        public BaseGridController DataController
        {
            get { return _dataController ?? (_dataController = CreateDataController()); }
        }

        protected virtual BaseGridController CreateDataController()
        {
            return new StateGridDataController(Owner ?? NullOwner);
        }

        private sealed class NullDataProviderOwner : IDataProviderOwner
        {
        }
    }
}
