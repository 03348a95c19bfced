// Stand-in for DevExpress.Data.CustomSummaryEventArgs (DevExpress 17.2, not served here):
// what a grid hands to its CustomSummary handlers for one step of a custom summary.
using System;

namespace DevExpress.Data
{
    public class CustomSummaryEventArgs : EventArgs
    {
        public CustomSummaryEventArgs(CustomSummaryProcess summaryProcess, object item, int rowHandle, bool isGroupSummary, object totalValue)
        {
            SummaryProcess = summaryProcess;
            Item = item;
            RowHandle = rowHandle;
            IsGroupSummary = isGroupSummary;
            TotalValue = totalValue;
        }

        public CustomSummaryProcess SummaryProcess { get; }

        public object Item { get; }

        public int RowHandle { get; }

        public bool IsGroupSummary { get; }

        public object TotalValue { get; set; }
    }
}
