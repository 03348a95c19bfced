namespace Dalritor.Core.Components
{
    /// <summary>
    /// The button a dialog closed with. None is distinct from Cancel.
    /// </summary>
    public enum DalritorDialogResult
    {
        OK,
        Cancel,
        Abort,
        Ignore,
        No,
        None,
        Retry,
        Yes
    }
}
