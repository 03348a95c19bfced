// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Printing.v17.2): DevExpress.Xpf.Printing.SimpleLink. It draws nothing of its own;
// only the members that the parts call are here.

using DevExpress.XtraPrinting;

namespace DevExpress.Xpf.Printing
{
    /// <summary>
    /// A link whose document is what its printing system holds (the parts load a saved document
    /// into it with PrintingSystem.LoadDocument).
    /// </summary>
    public class SimpleLink : ILink
    {
        public SimpleLink()
        {
            PrintingSystem = new PrintingSystemBase();
        }

        public PrintingSystemBase PrintingSystem { get; }

        /// <summary>The link has no detail rows of its own to lay out: its document is the one its printing system holds.</summary>
        public void CreateDocument(bool buildPagesInBackground)
        {
        }
    }
}
