/*
 * Shows a dialog that edits a banded column layout held in its view model and previews that layout
 * in a DevExpress banded grid. RefreshPreview rebuilds every grid band and column from
 * ViewModel.Bands and ViewModel.Columns, and RenderChildBand recurses through nested bands. OK
 * saves through the view model and closes. Any other close first asks about unsaved changes.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Dalritor.Toir.Controls.Properties;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Core.Components;

namespace Dalritor.Toir.Controls.StandardCertificateEditor
{
    public partial class  StandardCertificateListViewEditor : DXWindow
    {
        public StandardCertificateListViewEditor(IUIApplicationService uiService)
        {
            _uiService = uiService;
            InitializeComponent();
        }

        private readonly IUIApplicationService _uiService;

        private void BarButtonItemRefreshPreview_OnItemClick(object sender, ItemClickEventArgs e)
        {
            RefreshPreview();
        }

        /// <summary>
        /// DataContext must be a StandardCertificateListViewEditorViewModel before previewing,
        /// saving or closing; any other type makes this cast throw.
        /// </summary>
        private StandardCertificateListViewEditorViewModel ViewModel
        {
            get { return (StandardCertificateListViewEditorViewModel) DataContext; }
        }

        public void RefreshPreview()
        {
            // Batching the update lets the grid lay out once after all bands are rebuilt rather
            // than after each add.
            PreviewGrid.BeginDataUpdate();
            PreviewGrid.Bands.Clear();
            // The counter is passed by ref through the recursion, so bands are numbered
            // depth-first across the whole tree: top band A gets 0, its children A1 and A2 get 1
            // and 2, and the next top band B gets 3.
            int bandVisibleIndex = 0;
            foreach (StandardCertificateListViewBand certificateListViewBand in ViewModel.Bands)
            {
                GridControlBand gridParentBand = new GridControlBand {Header = certificateListViewBand.Caption, Width = certificateListViewBand.BandWidth, VisibleIndex = bandVisibleIndex};
                bandVisibleIndex++;
                PreviewGrid.Bands.Add(gridParentBand);
                foreach (StandardCertificateListViewBand childBand in certificateListViewBand.ChildBands)
                {
                    RenderChildBand(childBand, gridParentBand, ref bandVisibleIndex);
                }
                // Columns are matched to a band by reference, so a column whose Band is not in the
                // tree is never shown.
                foreach (StandardCertificateListViewColumn column in ViewModel.Columns.Where(col=>col.Band==certificateListViewBand))
                {
                    GridColumn gridColumn = new GridColumn
                    {
                        Header = column.Caption, Width = column.ColumnWidth, VisibleIndex = column.VisibleIndex,
                        AllowAutoFilter = false,
                        AllowColumnFiltering = DevExpress.Utils.DefaultBoolean.True,
                        AllowDrop = false,
                        AllowGrouping = DevExpress.Utils.DefaultBoolean.True,
                        AllowMoving = DevExpress.Utils.DefaultBoolean.True,
                        AllowSorting = DevExpress.Utils.DefaultBoolean.True,
                        AllowResizing = DevExpress.Utils.DefaultBoolean.True,
                        FixedWidth = true,
                    };
                    // The row index places the column on a specific row inside its band, which
                    // allows multi-row band layouts.
                    gridColumn.SetCurrentValue(BandBase.GridRowProperty, column.RowIndex);
                    gridParentBand.Columns.Add(gridColumn);
                }
            }

            PreviewGrid.EndDataUpdate();
        }

        private void RenderChildBand(StandardCertificateListViewBand certificateListViewBand, GridControlBand gridParentBand, ref int bandVisibleIndex)
        {
            GridControlBand gridBand = new GridControlBand {Header = certificateListViewBand.Caption, Width = certificateListViewBand.BandWidth, VisibleIndex = bandVisibleIndex};
            bandVisibleIndex++;
            gridParentBand.Bands.Add(gridBand);

            foreach (StandardCertificateListViewBand childBand in certificateListViewBand.ChildBands)
            {
                RenderChildBand(childBand, gridBand, ref bandVisibleIndex);
            }
            foreach (StandardCertificateListViewColumn column in ViewModel.Columns.Where(col=>col.Band==certificateListViewBand))
            {
                // Columns in nested bands get only caption, width and position; the filtering,
                // sorting and sizing settings given to top-level columns are not set here.
                GridColumn gridColumn = new GridColumn {Header = column.Caption, Width = column.ColumnWidth, VisibleIndex = column.VisibleIndex};
                gridColumn.SetCurrentValue(BandBase.GridRowProperty, column.RowIndex);
                gridBand.Columns.Add(gridColumn);
            } 
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            ViewModel.DoSaveModel();
            this.DialogResult = true;
        }

        private void StandardCertificateListViewEditor_OnClosing(object sender, CancelEventArgs e)
        {
            // OK sets DialogResult to true, so a close after saving skips the unsaved-changes
            // prompt.
            if (DialogResult==true)
                return;
            if (ViewModel.HasChanges())
            {
                // Only an explicit No lets the window close and discard edits; Yes or any other
                // answer cancels the close.
                if (_uiService.ShowMessageDialog(Properties.Resources.UnsavedChanges, this.Title, ButtonsType.YesNo, IconType.Warning) != DalritorDialogResult.No)
                {
                    e.Cancel = true;
                }
            }
        }
    }
}
