// Stand-in for DevExpress.XtraRichEdit.RichEditViewType (DevExpress 17.2, not served here):
// how a rich edit control lays out its document.
namespace DevExpress.XtraRichEdit
{
    public enum RichEditViewType
    {
        PrintLayout,
        Simple
    }
}
