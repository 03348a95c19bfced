/*
 * Declares add, edit and delete operations for SecurityRole objects, each reporting its outcome as
 * a bool.
 */
using System.Collections.Generic;
using Dalritor.Core.DataStruct.StandardEntities;

namespace Dalritor.Wpf.Controls.AdminConsole
{
	public interface IEditRoleService
	{
		bool AddRole(out SecurityRole role);

		bool EditRole(SecurityRole role);

		bool DeleteRoles(List<SecurityRole> roles);
	}
}
