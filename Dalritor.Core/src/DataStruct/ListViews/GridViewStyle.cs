namespace Dalritor.Core.DataStruct.ListViews
{
    /// <summary>
    /// Layout used to show a list view.
    /// </summary>
    public enum GridViewStyle
    {
        Table,
        Card,
        TreeView,
        /// <summary>
        /// No style given.
        /// </summary>
        None,
        // The names below are the ones the clients use for the members above.
        TableView = Table,
        CardView = Card,
        Tree = TreeView,
        TreeListView = TreeView
    }

}
