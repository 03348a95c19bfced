namespace Dalritor.Wpf.Controls.Security
{
    /// <summary>
    /// Which side of a right is switched: the allowance or the denial.
    /// </summary>
    public enum PermissionType
    {
        Allowed,
        Denied
    }
}
