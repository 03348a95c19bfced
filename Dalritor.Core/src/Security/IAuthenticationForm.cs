/*
 * Declares a login dialog with settable user name and password, prepared by Init with server and
 * database names, then shown.
 */
using Dalritor.Core.Components;

namespace Dalritor.Core.Security
{
	public interface IAuthenticationForm
	{
		string UserName { get; set; }

		string Password { get; set; }
		DalritorDialogResult ShowDialog();
		void SelectPasswordField();
		void Init(string serverName, string databaseName);
	} // interface IAuthenticationForm
} // namespace Dalritor.Core.Security
