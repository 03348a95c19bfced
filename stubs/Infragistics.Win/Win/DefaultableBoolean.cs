// Stand-in for Infragistics.Win.DefaultableBoolean (Infragistics WinForms, not served here).
namespace Infragistics.Win
{
    public enum DefaultableBoolean
    {
        Default,
        True,
        False
    }
}
