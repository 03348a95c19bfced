/*
 * Supplies the grid with a data controller whose row-sorting step does nothing, so rows keep the
 * order the data source gives them.
 */
using DevExpress.Data;
using DevExpress.Xpf.Data;

namespace Dalritor.Wpf.Controls.Grid
{
    class ServerModeGridDataProvider : GridDataProvider
    {
        public ServerModeGridDataProvider(IDataProviderOwner owner) : base(owner)
        {
            _owner = owner;
        }

        private readonly IDataProviderOwner _owner;
        /// <summary>
        /// Hides the base Owner and falls back to NullOwner while _owner is null, which happens if
        /// the base constructor creates the controller before this field is set.
        /// </summary>
        protected internal new IDataProviderOwner Owner => _owner ?? NullOwner;
        protected override BaseGridController CreateDataController()
        {
            return new ServerModeStateGridDataController(Owner);
        }
    }

    public class ServerModeStateGridDataController : StateGridDataController
    {
        public ServerModeStateGridDataController(IDataProviderOwner owner) : base(owner)
        {

        }
        protected override void DoSortRows()
        {

        }
    }
}
