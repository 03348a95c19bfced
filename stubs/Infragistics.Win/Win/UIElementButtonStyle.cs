// Stand-in for Infragistics.Win.UIElementButtonStyle (Infragistics WinForms, not served here).
namespace Infragistics.Win
{
    public enum UIElementButtonStyle
    {
        Default,
        WindowsVistaButton
    }
}
