// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.GridColumnCollection. It draws nothing of its own;
// only the members that the parts call are here.

using System.Linq;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Grid
{
    public class GridColumnCollection : ObservableCollectionCore<GridColumn>
    {
        /// <summary>The column bound to the field, or null when there is none.</summary>
        public GridColumn this[string fieldName]
        {
            get { return this.FirstOrDefault(column => column.FieldName == fieldName); }
        }
    }
}
