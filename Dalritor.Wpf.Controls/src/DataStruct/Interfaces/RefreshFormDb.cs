/*
 * Three choices for reloading from the database during a refresh; IRefreshableControl.Refresh
 * defaults to No.
 */
namespace Dalritor.Wpf.Controls.DataStruct.Interfaces
{
	public enum RefreshFormDb
    {
		No,
		WhenNotChanged,
		Yes
	}
}
