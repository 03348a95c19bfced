// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Core.ConditionalFormatting.ThresholdComparisonType. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Core.ConditionalFormatting
{
    public enum ThresholdComparisonType
    {
        Greater,
        GreaterOrEqual
    }
}
