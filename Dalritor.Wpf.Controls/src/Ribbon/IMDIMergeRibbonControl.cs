using DevExpress.Xpf.Ribbon;

namespace Dalritor.Wpf.Controls.Ribbon
{
    /// <summary>
    /// A control whose own ribbon's categories join the main window's ribbon while it is active.
    /// </summary>
    public interface IMDIMergeRibbonControl
    {
        /// <summary>
        /// The ribbon to merge; null when there is none.
        /// </summary>
        RibbonControl GetRibbonControlToMerge();
    }
}
