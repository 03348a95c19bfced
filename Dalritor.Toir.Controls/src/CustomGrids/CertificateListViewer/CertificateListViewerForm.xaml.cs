/*
 * Code-behind for a banded DevExpress grid that lists certificates, driven by a
 * CertificateListViewerViewModel held in DataContext. When that view model is attached, or later
 * raises PropertyChanged for "GridStructure", every band except FixedBand is removed and the band
 * and column tree is rebuilt from the view model, with Visible and VisibleIndex bound two-way back
 * to each band or column view model. Unbound cells read and write the row model's FieldsTotals
 * dictionary, keyed by column field name. The IRefreshableControl members all forward to the view
 * model.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Grid;
using DevExpress.Utils;
using DevExpress.Xpf.Grid;
using Dalritor.Core.DataStruct;
using Dalritor.Toir.Controls.CertificateEditor;


namespace Dalritor.Toir.Controls.CustomGrids.CertificateListViewer
{
    public partial class CertificateListViewerForm : IRefreshableControl
    {
        /// <summary>
        /// Lets ShowAllColumns be reset only on the first Loaded, since Loaded fires again whenever
        /// the control re-enters the visual tree.
        /// </summary>
        private bool _firstLoaded;

        public CertificateListViewerForm()
        {
            InitializeComponent();
        }

        private void CertificateListViewerForm_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!_firstLoaded)
            {
                _firstLoaded = true;
                this.GetViewModel().ShowAllColumns = false;
            }
            this.GridControl.View.Focus();
        }
        
        public string ControlId { get; set; }
        
        public string ControlTitle { get; set; }

        private void GridControl_OnCustomUnboundColumnData(object sender, GridColumnDataEventArgs e)
        {
            // ListSourceRowIndex indexes the source collection rather than the sorted or filtered
            // display order, so it maps straight into CertificatesSource.
            var certificateModel = this.GetViewModel().CertificatesSource[e.ListSourceRowIndex];
            var columnFieldName = e.Column.FieldName;
            var totalFields = certificateModel.FieldsTotals;
            // A column whose field name is absent from this row's totals is left untouched:
            // e.Value is not set and edits are dropped.
            if (!totalFields.ContainsKey(columnFieldName))
                return;

            if (e.IsGetData)
                e.Value = totalFields[columnFieldName];
            else if (e.IsSetData)
                totalFields[columnFieldName] = (string) e.Value;
        }

        private CertificateListViewerViewModel GetViewModel()
        {
            return this.DataContext as CertificateListViewerViewModel;
        }

        private void CertificateListViewerForm_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldSource = e.OldValue as CertificateListViewerViewModel;
            var newSource = e.NewValue as CertificateListViewerViewModel;
            // Detaching from the old view model stops its GridStructure changes from rebuilding
            // this grid after the DataContext has moved on.
            if (oldSource != null)
                oldSource.PropertyChanged -= ViewModel_PropertyChanged;
            if (newSource != null)
            {
                newSource.PropertyChanged += ViewModel_PropertyChanged;
                this.RebuildGridStructure();
            }
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "GridStructure")
                return;
            this.RebuildGridStructure();
        }

        private void RebuildGridStructure()
        {
            // Batching the band changes between BeginDataUpdate and EndDataUpdate makes the grid
            // refresh once instead of after each removal and addition.
            this.GridControl.BeginDataUpdate();

            // The index advances only when a band is kept, because RemoveAt shifts later bands
            // down. For example, with bands [A, Fixed, B], the loop removes A at 0, keeps Fixed
            // and moves to 1, then removes B, leaving [Fixed].
            for (var i = 0; i < this.GridControl.Bands.Count;)
            {
                if (this.GridControl.Bands[i] != this.FixedBand)
                    this.GridControl.Bands.RemoveAt(i);
                else
                    i++;
            }

            var gridStructure = this.GetViewModel().GridStructure;
            if (gridStructure != null)
            {
                // Top-level bands are built first and then ordered by the VisibleIndex of the
                // created band.
                this.GridControl.Bands.AddRange(gridStructure
                    .Select(CreateBand)
                    .OrderBy(c => c.VisibleIndex)
                );
            }

            this.GridControl.EndDataUpdate();

            // Every rebuild ends by turning ShowAllColumns off, whatever it was before.
            this.GetViewModel().ShowAllColumns = false;
        }

        /// <summary>
        /// Builds a band and, recursively, its nested bands, so any depth of band tree is
        /// reproduced. Children are ordered by their view model's VisibleIndex before being
        /// created.
        /// </summary>
        private static GridControlBand CreateBand(GridBandViewModel bandViewModel)
        {
            var band = new GridControlBand
            {
                DataContext = bandViewModel,
                Header = bandViewModel.Header,
                Width = bandViewModel.Width,
                AllowResizing = bandViewModel.AllowResizing == null ? DefaultBoolean.Default : bandViewModel.AllowResizing.Value ? DefaultBoolean.True : DefaultBoolean.False
            };
            band.SetBinding(BaseColumn.VisibleProperty, new System.Windows.Data.Binding("Visible") { Mode = System.Windows.Data.BindingMode.TwoWay });
            band.SetBinding(BaseColumn.VisibleIndexProperty, new System.Windows.Data.Binding("VisibleIndex") { Mode = System.Windows.Data.BindingMode.TwoWay });
            band.Bands.Assign(bandViewModel.Bands
                .OrderBy(c => c.VisibleIndex)
                .Select(CreateBand).ToList());
            band.Columns.Assign(bandViewModel.Columns
                .OrderBy(c => c.VisibleIndex)
                .Select(CreateColumn).ToList());
            return band;
        }

        private static GridColumn CreateColumn(GridColumnViewModel columnViewModel)
        {
            var column = new GridColumn
            {
                DataContext = columnViewModel,
                FieldName = columnViewModel.FieldName,
                Header = columnViewModel.Header,
                Width = columnViewModel.Width,
                UnboundType = columnViewModel.UnboundType,
                Fixed = columnViewModel.Fixed,
                AllowGrouping = DefaultBoolean.False,
                AllowMoving = DefaultBoolean.True,
                AllowResizing = DefaultBoolean.True,
                AllowBestFit = DefaultBoolean.True
            };

            // SetCurrentValue places the column in row RowIndex of its band's multi-row layout
            // without replacing any binding or style value on GridRow.
            column.SetCurrentValue(BandBase.GridRowProperty, columnViewModel.RowIndex);
            column.SetBinding(BaseColumn.VisibleProperty, new System.Windows.Data.Binding("Visible") {Mode = System.Windows.Data.BindingMode.TwoWay});
            column.SetBinding(BaseColumn.VisibleIndexProperty, new System.Windows.Data.Binding("VisibleIndex") {Mode = System.Windows.Data.BindingMode.TwoWay});
            return column;
        }

        public void Refresh(bool refreshParent = true,
            RefreshFormDb refreshFromDb = RefreshFormDb.No)
        {
            this.GetViewModel().Refresh(refreshParent, refreshFromDb);
        }
        public System.Collections.Generic.IEnumerable<IEntity> GetRefreshableEntities()
        {
            return this.GetViewModel().GetRefreshableEntities();
        }
        public Wpf.Controls.Core.RelayCommand RefreshCommand
        {
            get { return this.GetViewModel().RefreshCommand; }
        }
        public System.Action<bool, RefreshFormDb> GetRefreshAction()
        {
            // The view model is looked up when the action runs, not when it is created, so the
            // returned action follows later DataContext changes. Nothing is invoked if the view
            // model supplies no action.
            return (refreshParent, refreshFromDb) => this.GetViewModel().GetRefreshAction()?.Invoke(refreshParent, refreshFromDb);
        }
    }
}
