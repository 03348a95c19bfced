// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.GridColumnDataEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// Asks for (IsGetData) or hands over (IsSetData) the value of an unbound column for a row of the
    /// source list.
    /// </summary>
    public class GridColumnDataEventArgs : EventArgs
    {
        public GridColumnDataEventArgs(DataControlBase source, ColumnBase column, int listSourceRowIndex, object value, bool isGetData)
        {
            Source = source;
            Column = column;
            ListSourceRowIndex = listSourceRowIndex;
            Value = value;
            IsGetData = isGetData;
        }

        /// <summary>The data control that asks.</summary>
        public DataControlBase Source { get; }

        public ColumnBase Column { get; }

        public int ListSourceRowIndex { get; }

        public object Value { get; set; }

        public bool IsGetData { get; }

        public bool IsSetData
        {
            get { return !IsGetData; }
        }
    }
}
