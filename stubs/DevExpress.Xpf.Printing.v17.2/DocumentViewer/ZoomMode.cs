// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Printing.v17.2): DevExpress.Xpf.DocumentViewer.ZoomMode. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.DocumentViewer
{
    /// <summary>How a document viewer scales the page.</summary>
    public enum ZoomMode
    {
        Custom,
        ActualSize,
        FitToWidth,
        FitToHeight,
        FitToVisible
    }
}
