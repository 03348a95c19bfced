// Stand-in for DevExpress.RichEdit.Export.Builders.DocModel.BookmarkInfo (DevExpress 17.2, not served here):
// a bookmark as the rich-edit export builders see it.
namespace DevExpress.RichEdit.Export.Builders.DocModel
{
    public class BookmarkInfo
    {
    }
}
