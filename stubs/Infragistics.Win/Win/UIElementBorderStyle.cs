// Stand-in for Infragistics.Win.UIElementBorderStyle (Infragistics WinForms, not served here).
namespace Infragistics.Win
{
    public enum UIElementBorderStyle
    {
        Default,
        Solid
    }
}
