/*
 * Declares user administration over UserInfo and SysUser: listing and bulk-adding domain users,
 * checking a Windows group, adding, editing and deleting users, and changing passwords. Most of
 * these operations report their outcome as a bool.
 */
using System.Collections.Generic;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.Security;

namespace Dalritor.Wpf.Controls.AdminConsole
{
	public interface IEditUserService
	{
		IEnumerable<UserInfo> GetDomainUsers(bool onlyEnabled = true);

		bool CheckWindowGroupExists();

		bool AddUser(out UserInfo userInfo);

		IEnumerable<UserInfo> AddDomainUsers(IEnumerable<UserInfo> users);

		bool EditUser(SysUser sysUser, ButtonsType buttons = ButtonsType.OkCancel);

		bool DeleteUsers(List<UserInfo> infos);

		bool ChangePassword(UserInfo info, bool userCall);
	}
}
