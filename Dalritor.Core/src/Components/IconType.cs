namespace Dalritor.Core.Components
{
    /// <summary>
    /// The icon shown in a message dialog.
    /// </summary>
    public enum IconType
    {
        Information,
        Error,
        Warning,
        Question,
        /// <summary>
        /// No icon.
        /// </summary>
        None,
        // The names below are the ones the clients use for the icons above.
        Info = Information,
        Warn = Warning,
        Exclamation = Warning
    }
}
