/*
 * Read-only view over a SysUser for display. The user object itself is hidden from browsing, and
 * each visible property is a string under a localized display name. ToString returns the user's
 * Name.
 */
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.StandardEntities;

namespace Dalritor.Wpf.Controls.DataStruct
{
	public class UserData
	{
		public UserData(SysUser user)
		{
			User = user;
		}

		[System.ComponentModel.Browsable(false)]
		public SysUser User { get; }


		[LocalizedDisplayName("UserData_Group")]
		public string Group => User.Group?.ToString();

		[LocalizedDisplayName("UserData_Name")]
		public string Name => User.Name;

		[LocalizedDisplayName("UserData_UserName")]
		public string UserName => User.UserName;

		/// <summary>
		/// A null IsActive counts as false and shows the localized "No" text.
		/// </summary>
		[LocalizedDisplayName("UserData_IsActive")]
		public string IsActive => User.IsActive.GetValueOrDefault(false) ? Dalritor.Common.Resource.Properties.Resources.BooleanConverter_YesValue : Dalritor.Common.Resource.Properties.Resources.BooleanConverter_NoValue;

		[LocalizedDisplayName("UserData_Roles")]
		public string Roles
		{
			get
			{
				// Joins role names with ";" and skips any role whose lower-cased text is "all
				// users". For example, roles Admin, All Users and Editor give "Admin;Editor".
				var s = new System.Text.StringBuilder();
				foreach (var a in User.RoleArray)
				{
					var role = a.ToString();
					if (role.ToLower() == "all users") continue;
					if (s.Length > 0)
						s.Append(";");
					s.Append(role);
				}
				return s.ToString();
			}
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
