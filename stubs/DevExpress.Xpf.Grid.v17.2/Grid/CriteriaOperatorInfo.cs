// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.CriteriaOperatorInfo. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Grid
{
    /// <summary>The filter that the grid applies, and its text.</summary>
    public class CriteriaOperatorInfo
    {
        public CriteriaOperatorInfo(DevExpress.Data.Filtering.CriteriaOperator criteria)
        {
            Criteria = criteria;
            FilterText = ReferenceEquals(criteria, null) ? string.Empty : criteria.ToString();
        }

        public DevExpress.Data.Filtering.CriteriaOperator Criteria { get; }

        public string FilterText { get; }
    }
}
