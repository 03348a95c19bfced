// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Core.ISplashScreen. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Core
{
    /// <summary>A splash screen window that <see cref="DXSplashScreen"/> can drive.</summary>
    public interface ISplashScreen
    {
        void Progress(double value);

        void CloseSplashScreen();

        void SetProgressState(bool isIndeterminate);
    }
}
