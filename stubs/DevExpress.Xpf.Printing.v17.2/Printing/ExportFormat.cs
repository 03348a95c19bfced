// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Printing.v17.2): DevExpress.Xpf.Printing.ExportFormat. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Printing
{
    /// <summary>The file formats a document can be exported to.</summary>
    public enum ExportFormat
    {
        Pdf,
        Htm,
        Mht,
        Rtf,
        Docx,
        Xls,
        Xlsx,
        Csv,
        Txt,
        Image,
        Xps
    }
}
