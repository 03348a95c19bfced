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
            Columns = new DevExpress.Xpf.Core.ObservableCollectionCore<GridColumn>();
            Bands = new DevExpress.Xpf.Core.ObservableCollectionCore<GridControlBand>();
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
            Bands.CollectionChanged += OnBandsChanged;
        }

        public DevExpress.Xpf.Core.ObservableCollectionCore<GridColumn> Columns { get; }

        public DevExpress.Xpf.Core.ObservableCollectionCore<GridControlBand> Bands { get; }

        internal DataControlBase OwnerControl { get; set; }

        private void OnBandsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (GridControlBand band in e.NewItems)
                {
                    band.ParentBand = this;
                    band.OwnerControl = OwnerControl;
                }
            }

            if (e.OldItems != null)
            {
                foreach (GridControlBand band in e.OldItems)
                {
                    band.ParentBand = null;
                }
            }

            OwnerControl?.InvalidateData();
        }
    }
}
