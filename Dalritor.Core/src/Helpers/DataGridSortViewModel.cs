namespace Dalritor.Core.Helpers
{
    /// <summary>
    /// One sorting of a grid as the grid sends it: the column's selector and whether it sorts
    /// descending.
    /// </summary>
    public class DataGridSortViewModel
    {
        public string selector { get; set; }

        public bool desc { get; set; }
    }
}
