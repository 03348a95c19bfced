// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Ribbon.RibbonStyle. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Ribbon
{
    public enum RibbonStyle
    {
        Office2007,
        Office2010,
        TabletOffice,
        OfficeSlim
    }
}
