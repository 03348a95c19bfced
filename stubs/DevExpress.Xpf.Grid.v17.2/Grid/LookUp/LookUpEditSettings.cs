// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.LookUp.LookUpEditSettings. It draws nothing of its own;
// only the members that the parts call are here.

using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Grid.LookUp
{
    /// <summary>The settings of a <see cref="LookUpEdit"/>.</summary>
    public class LookUpEditSettings : LookUpEditSettingsBase
    {
    }
}
