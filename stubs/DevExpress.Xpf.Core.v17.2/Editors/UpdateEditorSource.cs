// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.UpdateEditorSource. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Editors
{
    /// <summary>Where a change of an editor's value came from.</summary>
    public enum UpdateEditorSource
    {
        DoValidate,
        TextInput,
        ValueChanging,
        EnterKeyPressed,
        LostFocus
    }
}
