// Stand-in for Infragistics.Win.UltraWinDock.Resources (Infragistics WinForms, not served here): the library's replaceable texts.
namespace Infragistics.Win.UltraWinDock
{
    public static class Resources
    {
        public static Infragistics.Win.ResourceCustomizer Customizer { get; } = new Infragistics.Win.ResourceCustomizer();
    }
}
