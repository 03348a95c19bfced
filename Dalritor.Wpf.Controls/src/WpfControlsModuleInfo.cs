namespace Dalritor.Wpf.Controls
{
    /// <summary>
    /// The name of the WPF controls module (see WpfControlsModule), which owns its commands.
    /// </summary>
    public static class WpfControlsModuleInfo
    {
        public const string Name = "WpfControlsModule";
    }
}
