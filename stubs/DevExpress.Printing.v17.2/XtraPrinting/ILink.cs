// Stand-in for DevExpress.XtraPrinting.ILink (DevExpress 17.2, not served here):
// something that builds a document in a printing system, for a preview to show.
namespace DevExpress.XtraPrinting
{
    public interface ILink
    {
        PrintingSystemBase PrintingSystem { get; }

        void CreateDocument(bool buildPagesInBackground);
    }
}
