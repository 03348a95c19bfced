// Stand-in for Infragistics.Win.UltraWinGrid.Resources (Infragistics WinForms, not served here): the library's replaceable texts.
namespace Infragistics.Win.UltraWinGrid
{
    public static class Resources
    {
        public static Infragistics.Win.ResourceCustomizer Customizer { get; } = new Infragistics.Win.ResourceCustomizer();
    }
}
