// Stand-in for DevExpress.Utils.DefaultBoolean (DevExpress 17.2, not served here):
// a three-state flag, where Default leaves the choice to the control.
namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }
}
