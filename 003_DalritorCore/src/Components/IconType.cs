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
        Question
    }
}
