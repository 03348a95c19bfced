// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.CustomColumnSortEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System;

namespace DevExpress.Xpf.Grid
{
    /// <summary>Asks to compare two values of a column with custom sorting: the handler sets Result and Handled.</summary>
    public class CustomColumnSortEventArgs : EventArgs
    {
        public CustomColumnSortEventArgs(ColumnBase column, int listSourceRowIndex1, int listSourceRowIndex2, object value1, object value2, DevExpress.Data.ColumnSortOrder sortOrder)
        {
            Column = column;
            ListSourceRowIndex1 = listSourceRowIndex1;
            ListSourceRowIndex2 = listSourceRowIndex2;
            Value1 = value1;
            Value2 = value2;
            SortOrder = sortOrder;
        }

        public ColumnBase Column { get; }

        public int ListSourceRowIndex1 { get; }

        public int ListSourceRowIndex2 { get; }

        public object Value1 { get; }

        public object Value2 { get; }

        public DevExpress.Data.ColumnSortOrder SortOrder { get; }

        public int Result { get; set; }

        public bool Handled { get; set; }
    }
}
