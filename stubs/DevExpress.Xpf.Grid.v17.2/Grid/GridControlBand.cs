// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.GridControlBand. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Grid
{
    /// <summary>A band of a grid: its columns and nested bands.</summary>
    public class GridControlBand : BandBase
    {
        public GridControlBand()
        {
            Columns = new GridColumnCollection();
            Bands = new GridControlBandCollection();
            Columns.CollectionChanged += (sender, e) =>
            {
                if (e.NewItems != null)
                {
                    foreach (GridColumn column in e.NewItems)
                    {
                        column.ParentBand = this;
                        column.OwnerControl = OwnerControl;
                    }
                }

                if (e.OldItems != null)
                {
                    foreach (GridColumn column in e.OldItems)
                    {
                        column.ParentBand = null;
                    }
                }

                OwnerControl?.InvalidateData();
            };
        }

        public GridColumnCollection Columns { get; }

        public GridControlBandCollection Bands { get; }

        internal DataControlBase OwnerControl { get; set; }
    }
}
