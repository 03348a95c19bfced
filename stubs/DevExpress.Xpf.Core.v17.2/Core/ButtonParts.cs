// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Core.ButtonParts. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Core
{
    /// <summary>Names of the buttons in the template of a <see cref="DXWindow"/>.</summary>
    public enum ButtonParts
    {
        PART_CloseButton
    }
}
