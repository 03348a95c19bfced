// Stand-in for Infragistics.Win.DropDownStyle (Infragistics WinForms, not served here).
namespace Infragistics.Win
{
    public enum DropDownStyle
    {
        DropDown,
        DropDownList
    }
}
