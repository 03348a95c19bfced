// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Data.StateGridDataController. It draws nothing of its own;
// only the members that the parts call are here.

using System;

namespace DevExpress.Xpf.Data
{
    /// <summary>
    /// The data controller of a grid: the grid sorts its rows through <see cref="DoSortRows"/>, so a
    /// controller that overrides it with nothing leaves the rows in the order of the source.
    /// </summary>
    public class StateGridDataController : BaseGridController
    {
        private Action _sort;

        public StateGridDataController(IDataProviderOwner owner)
        {
            Owner = owner;
        }

        public IDataProviderOwner Owner { get; }

        internal void SortRows(Action sort)
        {
            _sort = sort;

            try
            {
                DoSortRows();
            }
            finally
            {
                _sort = null;
            }
        }

        /// <summary>Sorts the rows by the grid's sort.</summary>
        protected virtual void DoSortRows()
        {
            _sort?.Invoke();
        }
    }
}
