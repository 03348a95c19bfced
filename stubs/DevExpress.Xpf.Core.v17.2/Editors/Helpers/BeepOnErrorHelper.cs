// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.Helpers.BeepOnErrorHelper. It draws nothing of its own;
// only the members that the parts call are here.

using System.Media;

namespace DevExpress.Xpf.Editors.Helpers
{
    /// <summary>Beeps when a mask refuses the typed text.</summary>
    public static class BeepOnErrorHelper
    {
        public static void Process()
        {
            SystemSounds.Beep.Play();
        }
    }
}
