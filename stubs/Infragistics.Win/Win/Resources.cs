// Stand-in for Infragistics.Win.Resources (Infragistics WinForms, not served here): the library's replaceable texts.
namespace Infragistics.Win
{
    public static class Resources
    {
        public static Infragistics.Win.ResourceCustomizer Customizer { get; } = new Infragistics.Win.ResourceCustomizer();
    }
}
