namespace Dalritor.Core.DataStruct.ListViews
{
    /// <summary>
    /// Layout used to show a list view.
    /// </summary>
    public enum GridViewStyle
    {
        Table,
        Card,
        TreeView
    }

}
