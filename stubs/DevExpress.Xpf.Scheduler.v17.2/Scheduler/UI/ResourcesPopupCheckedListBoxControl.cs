// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Scheduler.v17.2): DevExpress.Xpf.Scheduler.UI.ResourcesPopupCheckedListBoxControl. It draws nothing of its own;
// only the members that the parts call are here.

using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Scheduler.UI
{
    /// <summary>A drop-down list with a check box for each resource of a scheduler.</summary>
    public class ResourcesPopupCheckedListBoxControl : ComboBoxEdit
    {
    }
}
