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
        Yes,
        /// <summary>
        /// The settings were asked for instead of an answer (the login form's settings button).
        /// </summary>
        Settings,
        // The names below are the ones the clients use for the members above.
        Ok = OK,
        Unknown = None,
        Continue = OK,
        Success = OK,
        Save = OK
    }
}
