using DevExpress.Xpf.Grid;
using System;

namespace Dalritor.Wpf.Controls.Grid
{
    /// <summary>
    /// Event args for DetailView changes
    /// </summary>
    public class GridViewChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Event args for DetailView changes
        /// </summary>
        public GridViewChangedEventArgs(DataViewBase oldView, DataViewBase newView)
        {
            // Both views are stored as given with no null check, so either may be null when a view
            // is first set or removed.
            OldView = oldView;
            NewView = newView;
        }

        /// <summary>
        /// Old view
        /// </summary>
        public DataViewBase OldView { get; }

        /// <summary>
        /// New view
        /// </summary>
        public DataViewBase NewView { get; }
    }
}
