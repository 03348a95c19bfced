// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.Validation.InvalidValueBehavior. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Editors.Validation
{
    /// <summary>What an editor does when its value is wrong.</summary>
    public enum InvalidValueBehavior
    {
        WaitForValidValue,
        AllowLeaveEditor
    }
}
