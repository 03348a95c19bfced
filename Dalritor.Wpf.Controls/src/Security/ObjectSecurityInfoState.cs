namespace Dalritor.Wpf.Controls.Security
{
    /// <summary>
    /// Edit state of a security entry in the rights editor, telling what saving must do with it.
    /// </summary>
    public enum ObjectSecurityInfoState
    {
        Unchanged,
        Changed,
        Added,
        Removed
    }
}
