namespace Dalritor.Wpf.Controls.Grid
{
    /// <summary>
    /// What a click on a group row of a table selects, see <see cref="GroupChildSelector"/>.
    /// </summary>
    public enum ChildSelectionMode
    {
        /// <summary>Nothing more than the row itself.</summary>
        None,

        /// <summary>The direct children of the group row.</summary>
        Children,

        /// <summary>The children, and those of the expanded subgroups at every depth.</summary>
        Hierarchical
    }
}
