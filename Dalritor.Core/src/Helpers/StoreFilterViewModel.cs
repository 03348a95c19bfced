namespace Dalritor.Core.Helpers
{
    /// <summary>
    /// One filter of a grid as the grid sends it: a field name, a comparison and the value as text.
    /// </summary>
    public class StoreFilterViewModel
    {
        public enum FilterComparator
        {
            Contains,
            NotContains,
            StartWith,
            EndWith,
            Equal,
            NotEqual,
            LessThan,
            LessThanOrEqual,
            GreaterThan,
            GreaterThanOrEqual
        }

        public string Field { get; set; }

        public FilterComparator Comparator { get; set; }

        public string Value { get; set; }
    }
}
