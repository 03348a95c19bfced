/*
 * Code-behind for the resource accounting card form, which builds the grid's bands and columns by
 * hand from the bands and columns its view model describes. It supplies cell text for unbound
 * columns from each row's Values dictionary and routes custom group totals to the view model. The
 * band marked "FixedBand" is created once and kept across rebuilds, together with its three bound
 * columns. Every later rebuild removes and recreates only the other bands, columns and group
 * summaries. The first rebuild runs on Loaded, and later ones run through RefreshCommand.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data;
using DevExpress.XtraGrid;
using Dalritor.Core.Extensions;
using Dalritor.Toir.Controls.CertificateEditor;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using UnboundColumnType = DevExpress.Data.UnboundColumnType;

namespace Dalritor.Toir.Controls.CustomGrids.ResourcesAccountingCardViewer
{
    /// <summary>
    /// Форма вьюера "Карточка учёта ресурсов".
    /// </summary>
    public partial class ResourcesAccountingCardForm : UserControl
    {
        /// <summary>
        /// Runs only when the grid reads a value; writes from the grid are ignored. The cell is
        /// looked up by the column's FieldName in the row's Values dictionary. A missing key shows
        /// an empty string, so a row may lack values for some columns. The cast assumes the grid's
        /// ItemsSource is an ObservableCollection of row view models.
        /// </summary>
        private void GridControl_OnCustomUnboundColumnData(object sender, DevExpress.Xpf.Grid.GridColumnDataEventArgs e)
        {
            if (e.IsGetData)
            {
                var source = (ObservableCollection<ResourcesAccountingCardRowViewModel>)e.Source.ItemsSource;
                var column = e.Column.FieldName;
                var displayText = string.Empty;

                if (source[e.ListSourceRowIndex].Values.ContainsKey(column))
                {
                    displayText = source[e.ListSourceRowIndex].Values[column].DisplayValue;
                }

                e.Value = displayText;
            }
        }

        /// <summary>
        /// Левая группа колонок.
        /// - Дата;
        /// - МесяцИГод;
        /// - ИсточникДанных;
        /// </summary>
        private DevExpress.Xpf.Grid.GridControlBand _fixedBand;

        /// <summary>
        /// These field names are the bound columns that survive a rebuild. Every column whose
        /// FieldName is not in this array is removed when bands and columns are rebuilt.
        /// </summary>
        private const string DATE_COLUMN_FIELD_NAME = "Date";
        private const string DATA_SOURCE_COLUMN_FIELD_NAME = "DataSource";
        private const string MONTH_AND_YEAR_COLUMN_FIELD_NAME = "MonthAndYear";
        private readonly string[] _boundColumnsFieldNames = new[] {DATE_COLUMN_FIELD_NAME, DATA_SOURCE_COLUMN_FIELD_NAME,
            MONTH_AND_YEAR_COLUMN_FIELD_NAME};

        /// <summary>
        /// The fixed band is assigned during the first rebuild, so a non-null band means the
        /// columns have already been built at least once.
        /// </summary>
        private bool BoundColumnsCreated => _fixedBand != null;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public ResourcesAccountingCardForm()
        {
            InitializeComponent();
            // The viewer hands this command to the view model, so a refresh requested there
            // reloads data and also rebuilds the columns.
            RefreshCommand = new RelayCommand(Refresh);
        }

        /// <summary>
        /// Команда обновления формы.
        /// </summary>
        public RelayCommand RefreshCommand { get; }

        private void ResourcesAccountingCardForm_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Columns are built only on the first load, so a control that is loaded again keeps
            // its existing bands and columns.
            if (!BoundColumnsCreated)
            {
                RefreshColumnsAndBands();
            }
        }

        /// <summary>
        /// Обновить колонки и группы колонок.
        /// </summary>
        public void RefreshColumnsAndBands()
        {
            var viewModel = (ResourcesAccountingCardViewModel)DataContext;

            // All band, column, summary, sort and group changes are batched between
            // BeginDataUpdate and EndDataUpdate, so the grid refreshes its data once.
            GridControl.BeginDataUpdate();

            // Clearing the column source and generator style stops the grid from generating
            // columns itself, because the loop below adds them explicitly.
            GridControl.ColumnsSource = null;
            GridControl.ColumnGeneratorStyle = null;

            if (BoundColumnsCreated)
            {
                // On a rebuild, every band except the fixed one is dropped, along with every
                // column that is not one of the three bound fields. The fixed band and its bound
                // columns are then reused rather than duplicated.
                GridControl.Bands.RemoveWhere(b => !Equals(b, _fixedBand));
                GridControl.Columns.RemoveWhere(c => !_boundColumnsFieldNames.Contains(c.FieldName));
            }

            //Удаление итогов
            GridControl.GroupSummary.Clear();

            foreach (var band in viewModel.Bands)
            {
                // The fixed band is skipped once it exists, so its columns are not added a second
                // time. On the first pass it is created and remembered like any other band.
                if (band.Id == "FixedBand" && _fixedBand != null)
                {
                    continue;
                }

                var gridControlBand = new DevExpress.Xpf.Grid.GridControlBand
                {
                    Header = band.Header,
                };
                GridControl.Bands.Add(gridControlBand);
                if (band.Id == "FixedBand")
                {
                    _fixedBand = gridControlBand;
                }
                var columns = viewModel.Columns.Where(c => c.BandId == band.Id);
                foreach (var column in columns)
                {
                    var gridColumn = new DevExpress.Xpf.Grid.GridColumn
                    {
                        Header = column.Header,
                        FieldName = column.FieldName,
                        UnboundType = column.UnboundType,
                        AllowEditing = DevExpress.Utils.DefaultBoolean.False,
                        Visible = column.Visible,
                        Fixed = column.Fixed,
                        AllowBestFit = DevExpress.Utils.DefaultBoolean.True,
                    };
                    // A band takes its Fixed setting from its last column that has IsFixed set.
                    if (column.IsFixed)
                    {
                        gridControlBand.Fixed = column.Fixed;
                    }

                    gridControlBand.Columns.Add(gridColumn);

                    //Добавление итоговых значений групп
                    if (column.UnboundType != UnboundColumnType.Bound)
                    {
                        // Each non-bound column gets a group summary of Custom type. Its value is
                        // produced row by row in GridControl_OnCustomSummary.
                        var groupSummaryItem = new DevExpress.Xpf.Grid.GridSummaryItem
                        {
                            DisplayFormat = "{0}",
                            Alignment = DevExpress.Xpf.Grid.GridSummaryItemAlignment.Left,
                            FieldName = column.FieldName,
                            SummaryType = DevExpress.Data.SummaryItemType.Custom,
                        };
                        GridControl.GroupSummary.Add(groupSummaryItem);
                    }
                }
            }

            var dateColumnBase = GridControl.Columns[DATE_COLUMN_FIELD_NAME];
            var monthAndYearColumn = GridControl.Columns[MONTH_AND_YEAR_COLUMN_FIELD_NAME];

            // Rows are sorted by date, newest first, when a Date column exists. They are then
            // grouped by month of the MonthAndYear column, with the newest month first.
            if (dateColumnBase != null)
            {
                GridControl.SortBy(dateColumnBase, ColumnSortOrder.Descending);
            }
            //Группировка
            if (monthAndYearColumn != null)
            {
                monthAndYearColumn.GroupInterval = ColumnGroupInterval.DateMonth;
                GridControl.GroupBy(MONTH_AND_YEAR_COLUMN_FIELD_NAME);
                monthAndYearColumn.SortOrder = ColumnSortOrder.Descending;
            }

            GridControl.EndDataUpdate();

            // Best fit runs after EndDataUpdate so column widths are measured against the loaded
            // data.
            GridControlTableView.BestFitColumns();
        }

        private ResourcesAccountingCardViewModel ViewModel => (ResourcesAccountingCardViewModel)DataContext;

        /// <inheritdoc />
        public string ControlId { get; set; }

        /// <inheritdoc />
        public string ControlTitle { get; set; }

        private void GridControl_OnCustomSummary(object sender, CustomSummaryEventArgs e)
        {
            if (e.IsGroupSummary)
            {
                var summaryProcess = e.SummaryProcess;
                // Only group summaries are handled here. Start lets the view model begin a new
                // group total. Each Calculate call overwrites TotalValue with the view model's
                // result for the current row, so the value shown is the one returned for the
                // group's last processed row. Finalize is not handled, so that value stands.
                switch (summaryProcess)
                {
                    case DevExpress.Data.CustomSummaryProcess.Start:
                        {
                            ViewModel.StartGroupTotal();
                            break;
                        }
                    case DevExpress.Data.CustomSummaryProcess.Calculate:
                        {
                            var row = (ResourcesAccountingCardRowViewModel)GridControl.GetRow(e.RowHandle);
                            var item = (DevExpress.Xpf.Grid.GridSummaryItem) e.Item;
                            e.TotalValue = ViewModel.CalculateGroupTotal(row, item.FieldName);
                            break;
                        }
                }
            }
        }

        private void Refresh()
        {
            // The data is refreshed before the rebuild, so the new bands and columns follow the
            // view model's updated descriptions.
            ViewModel.DoRefresh();
            RefreshColumnsAndBands();
        }
    }
}
