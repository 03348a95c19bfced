// Stand-in for Infragistics.Win.EmbeddableElementDisplayStyle (Infragistics WinForms, not served here).
namespace Infragistics.Win
{
    public enum EmbeddableElementDisplayStyle
    {
        Default,
        OfficeXP
    }
}
