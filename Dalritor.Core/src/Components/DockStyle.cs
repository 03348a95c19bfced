namespace Dalritor.Core.Components
{
    /// <summary>
    /// Where a component docks inside its container. None means it is not docked.
    /// </summary>
    public enum DockStyle
    {
        None,
        Top,
        Bottom,
        Left,
        Right,
        Fill,
        /// <summary>
        /// As a document tab of the main window.
        /// </summary>
        Document
    }
}
