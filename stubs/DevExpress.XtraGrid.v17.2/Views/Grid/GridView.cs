// Stand-in for DevExpress.XtraGrid.Views.Grid.GridView (DevExpress 17.2 WinForms, not served here):
// shows the rows of its grid control's list data source in their list order (no sorting or
// grouping), so a row handle is the row's index in the list. Focusing a row raises FocusedRowChanged.
using System.Collections;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridView : BaseView
    {
        private int _focusedRowHandle = -1;

        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();

        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();

        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();

        public GridOptionsView OptionsView { get; } = new GridOptionsView();

        public string GroupFormat { get; set; }

        public event RowClickEventHandler RowClick;

        public event RowCellClickEventHandler RowCellClick;

        public event RowCellCustomDrawEventHandler CustomDrawCell;

        public event FocusedRowChangedEventHandler FocusedRowChanged;

        private int RowCount => Rows?.Count ?? 0;

        /// <summary>The focused row's handle; -1 when no row is focused. A handle past the last row focuses the last row.</summary>
        public int FocusedRowHandle
        {
            get => _focusedRowHandle;
            set
            {
                int handle = value < 0 ? -1 : value >= RowCount ? RowCount - 1 : value;
                if (handle == _focusedRowHandle)
                    return;
                int previous = _focusedRowHandle;
                _focusedRowHandle = handle;
                FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(previous, handle));
            }
        }

        private IList Rows => GridControl?.DataSource as IList;

        public int GetRowHandle(int dataSourceIndex)
        {
            return dataSourceIndex >= 0 && dataSourceIndex < RowCount ? dataSourceIndex : -1;
        }

        public int GetDataSourceRowIndex(int rowHandle)
        {
            return IsValidRowHandle(rowHandle) ? rowHandle : -1;
        }

        public object GetRow(int rowHandle)
        {
            return IsValidRowHandle(rowHandle) ? Rows[rowHandle] : null;
        }

        /// <summary>The value a group row stands for; rows are not grouped here, so there is none.</summary>
        public object GetGroupRowValue(int rowHandle)
        {
            return null;
        }

        public void RefreshData()
        {
            if (_focusedRowHandle >= RowCount)
                FocusedRowHandle = RowCount - 1;
        }

        public void RefreshRow(int rowHandle)
        {
        }

        protected internal override void OnDataSourceChanged()
        {
            FocusedRowHandle = RowCount > 0 ? 0 : -1;
        }

        private bool IsValidRowHandle(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < RowCount;
        }
    }
}
